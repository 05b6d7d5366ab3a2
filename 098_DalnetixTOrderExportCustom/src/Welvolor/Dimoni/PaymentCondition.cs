using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>A payment condition by its code, e.g. T30 (transfer, 30 days).</summary>
    [Serializable]
    public class PaymentCondition
    {
        [XmlAttribute]
        public string code { get; set; }
    }
}
