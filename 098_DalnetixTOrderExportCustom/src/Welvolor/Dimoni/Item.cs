/*
 * Maps one Dimoni item: description, sale term, prices and dimensions are child elements, while
 * code, codbarra and status are attributes.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>One item (product) of the Dimoni feed.</summary>
    [Serializable]
    public class Item
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description { get; set; }

        /// <summary>
        /// An int, so this element is always written, as 0 when unset.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int TermSale { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeItemPrices Prices { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public typeItemDimensions Dimensions { get; set; }

        [XmlAttribute]
        public string code { get; set; }

        [XmlAttribute]
        public string codbarra { get; set; }

        /// <summary>
        /// A non-nullable enum attribute, so an item with no status set is written as A.
        /// </summary>
        [XmlAttribute]
        public typeItemStatus status { get; set; }
    }
}
