using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The dimensions block of an item.</summary>
    [Serializable]
    public class typeItemDimensions
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float Length { get; set; }
    }
}
