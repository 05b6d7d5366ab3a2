using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>The prices of an item; PVB is the base sales price.</summary>
    [Serializable]
    public class typeItemPrices
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PVB { get; set; }
    }
}
