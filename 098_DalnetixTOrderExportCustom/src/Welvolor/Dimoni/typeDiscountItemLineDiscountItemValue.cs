using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>One numbered discount of an operation line.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class typeDiscountItemLineDiscountItemValue
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Value Value { get; set; }

        /// <summary>
        /// number is a string attribute that tells the discounts of one line apart.
        /// </summary>
        [XmlAttribute]
        public string number { get; set; }
    }
}
