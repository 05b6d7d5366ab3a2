using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>Commercial status of a debtor account: A confirmed, B blocked.</summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum typeAccountDebtorDataComerDataStatus
    {
        A,
        B,
    }
}
