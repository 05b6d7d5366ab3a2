using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>A reference to a Dimoni code list entry by its code.</summary>
    [Serializable]
    public class typeCode
    {
        [XmlAttribute]
        public string code { get; set; }
    }
}
