using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class typeOperationPaymentConditions
    {
        [XmlAttribute]
        public string code { get; set; }
    }
}
