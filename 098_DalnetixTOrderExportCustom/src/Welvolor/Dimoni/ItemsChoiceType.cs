using System;
using System.Xml.Serialization;

namespace Welvolor.Dimoni
{
    /// <summary>Names which element an opening balance value was read from.</summary>
    [Serializable]
    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        EcoReal,
        ManiReal,
        Partidas_Series,
    }
}
