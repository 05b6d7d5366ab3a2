using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The resource (sales representative) of an operation.</summary>
    [Serializable]
    public class Resource
    {
        [XmlAttribute]
        public string code { get; set; }
    }
}
