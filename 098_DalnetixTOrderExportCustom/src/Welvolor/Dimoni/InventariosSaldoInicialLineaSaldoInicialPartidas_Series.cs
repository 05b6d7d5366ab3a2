/*
 * Lists the batch names as repeated Partida elements inside an anonymous schema type; a null array
 * writes no Partida element.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The batches of an opening balance line.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class InventariosSaldoInicialLineaSaldoInicialPartidas_Series
    {
        [XmlElement("Partida", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] Partidas { get; set; }
    }
}
