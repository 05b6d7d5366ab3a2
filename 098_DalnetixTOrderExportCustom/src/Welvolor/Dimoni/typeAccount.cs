using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>One account (customer) exchanged with Dimoni, keyed by its code.</summary>
    [Serializable]
    public class typeAccount
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeAccountDebtorData DebtorData { get; set; }

        [XmlAttribute]
        public string code { get; set; }
    }
}
