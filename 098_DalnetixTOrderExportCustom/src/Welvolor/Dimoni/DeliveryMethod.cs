/*
 * Names a delivery method only by its code attribute.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    [Serializable]
    public class DeliveryMethod
    {
        [XmlAttribute]
        public string code { get; set; }
    }
}
