using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>How a discount value reads: P percent, I amount.</summary>
    [Serializable]
    public enum ValueType
    {
        P,
        I,
    }
}
