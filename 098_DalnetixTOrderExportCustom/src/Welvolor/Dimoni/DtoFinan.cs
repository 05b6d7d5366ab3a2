using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The financial discount of an operation, in percent.</summary>
    [Serializable]
    public class DtoFinan
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float Percentage { get; set; }
    }
}
