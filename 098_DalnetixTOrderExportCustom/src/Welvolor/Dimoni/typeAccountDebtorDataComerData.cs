using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The commercial data of a debtor: its status and VAT regime code.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class typeAccountDebtorDataComerData
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VAT { get; set; }

        [XmlAttribute]
        public typeAccountDebtorDataComerDataStatus status { get; set; }
    }
}
