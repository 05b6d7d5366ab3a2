using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>A discount value and how it reads.</summary>
    [Serializable]
    public class Value
    {
        [XmlAttribute]
        public ValueType type { get; set; }

        [XmlText]
        public float Value1 { get; set; }
    }
}
