using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The discount on the whole operation, in percent.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class typeOperationDiscount
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float Percentage { get; set; }
    }
}
