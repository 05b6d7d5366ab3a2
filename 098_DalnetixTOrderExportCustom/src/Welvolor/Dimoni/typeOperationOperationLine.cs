/*
 * Maps one operation line: warehouse, item, quantity, price and the Discounts list are elements,
 * while lineNo and pricezero are attributes.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>One line of an operation: the item from a warehouse, its quantity, price and discounts.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class typeOperationOperationLine
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Warehouse Warehouse { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Item Item { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float Quantity { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float Price { get; set; }

        /// <summary>
        /// Discounts are written inside a Discounts wrapper as Discount children; a null array
        /// omits the wrapper.
        /// </summary>
        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("Discount", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public typeDiscountItemLineDiscountItemValue[] Discounts { get; set; }

        [XmlAttribute]
        public string lineNo { get; set; }

        /// <summary>
        /// A non-nullable enum attribute, so a line whose value is never set is written with
        /// pricezero S.
        /// </summary>
        [XmlAttribute]
        public typeOperationOperationLinePricezero pricezero { get; set; }
    }
}
