using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The warehouse a line is served from, by its code.</summary>
    [Serializable]
    public class Warehouse
    {
        [XmlAttribute]
        public string code { get; set; }
    }
}
