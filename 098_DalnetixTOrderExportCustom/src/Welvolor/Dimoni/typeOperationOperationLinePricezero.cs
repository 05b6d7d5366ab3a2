using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>Whether a line may go out at price zero: S yes, N no.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum typeOperationOperationLinePricezero
    {
        S,
        N,
    }
}
