using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The analytical (cost centre) dimensions of an operation or line.</summary>
    [Serializable]
    public class typeAnalytical
    {
        [XmlElement("Dimension", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] Dimensions { get; set; }
    }
}
