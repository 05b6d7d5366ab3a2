namespace Dalnetix.Common.Service.Contract.Settings;

/// <summary>
/// Unified LocationAccuracy enum, because it wary between Eledger API and underlaying Xamirin Geolocator API
/// </summary>
public enum DalnetixLocationAccuracy
{
    /// <summary>
    /// Default is value 0 and is mapped separately from the explicit accuracy levels.
    /// </summary>
    Default,
    Lowest,
    Low,
    Medium,
    High,
    Best
}
