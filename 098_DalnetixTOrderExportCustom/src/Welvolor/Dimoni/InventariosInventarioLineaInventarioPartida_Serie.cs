/*
 * Maps an anonymous schema type that holds a batch name and its expiry date as unqualified
 * elements.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The batch or serial number an inventory line counts.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class InventariosInventarioLineaInventarioPartida_Serie
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Partida { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so this element is always written.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DateTime Caducidad { get; set; }
    }
}
