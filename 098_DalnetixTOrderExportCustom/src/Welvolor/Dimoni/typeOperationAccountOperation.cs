using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The account an operation is booked to.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class typeOperationAccountOperation
    {
        [XmlAttribute]
        public string code { get; set; }
    }
}
