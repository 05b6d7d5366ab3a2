using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>Use of an address: D delivery, F invoicing, C contact.</summary>
    [Serializable]
    public enum AddressType
    {
        D,
        F,
        C,
    }
}
