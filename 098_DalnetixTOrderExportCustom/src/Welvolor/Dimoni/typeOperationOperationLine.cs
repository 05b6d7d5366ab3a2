using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>One line of an operation: the item, its quantity, price and discount.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class typeOperationOperationLine
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float Quantity { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float Price { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float Discount { get; set; }

        [XmlAttribute]
        public string item { get; set; }
    }
}
