using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The freight charged on an operation.</summary>
    [Serializable]
    public class typeFreight
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float Amount { get; set; }
    }
}
