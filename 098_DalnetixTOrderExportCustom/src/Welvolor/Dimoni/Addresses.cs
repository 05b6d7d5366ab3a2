/*
 * Lists addresses as repeated Address elements directly inside the Addresses element, with no
 * extra wrapper.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The addresses of an operation.</summary>
    [Serializable]
    public class Addresses
    {
        [XmlElement("Address", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Address[] Items { get; set; }
    }
}
