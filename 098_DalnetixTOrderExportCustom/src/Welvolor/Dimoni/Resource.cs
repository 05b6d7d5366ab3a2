/*
 * Maps an operation's resource for XmlSerializer, writing its name as an unqualified child element
 * and its code as an attribute.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The resource (sales representative) of an operation.</summary>
    [Serializable]
    public class Resource
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name { get; set; }

        [XmlAttribute]
        public string code { get; set; }
    }
}
