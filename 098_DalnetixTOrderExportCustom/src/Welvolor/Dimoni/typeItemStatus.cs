using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>Status of an item in the Dimoni feed: A active, B withdrawn.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum typeItemStatus
    {
        A,
        B,
    }
}
