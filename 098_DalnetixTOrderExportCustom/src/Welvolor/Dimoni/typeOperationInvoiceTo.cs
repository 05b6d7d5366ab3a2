using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The account an operation is invoiced to.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class typeOperationInvoiceTo
    {
        [XmlAttribute]
        public string code { get; set; }
    }
}
