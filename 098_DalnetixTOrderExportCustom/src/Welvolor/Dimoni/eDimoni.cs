/*
 * Defines the eDimoni root element, with no namespace, which holds the items, accounts and
 * operations arrays filled by the other Dimoni types; each array gets its own wrapper element.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The root of a Dimoni exchange file: items, accounts and operations.</summary>
    [Serializable]
    [XmlRoot("eDimoni", Namespace = "", IsNullable = false)]
    public class eDimoni
    {
        /// <summary>
        /// Each array is written as a wrapper element (Items, Accounts, Operations) holding Item,
        /// Account or Operation children; a null array writes no wrapper.
        /// </summary>
        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("Item", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public Item[] Items { get; set; }

        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("Account", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public typeAccount[] Accounts { get; set; }

        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("Operation", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public typeOperation[] Operations { get; set; }
    }
}
