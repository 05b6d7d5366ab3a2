/*
 * Holds a latitude and longitude pair as a value type. Equality compares both coordinates exactly,
 * and the default all-zero point is used as the empty marker.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.Institutions;

public struct GpsPoint
{
    public static readonly GpsPoint Empty = new();

    public double Latitude;
    public double Longitude;

    /// <summary>
    /// Any point at latitude 0 and longitude 0 also reports as empty.
    /// </summary>
    public bool IsEmpty => this == Empty;

    public GpsPoint(double latitude, double longitude)
    {
        Latitude = latitude;
        Longitude = longitude;
    }

    public static bool operator ==(GpsPoint left, GpsPoint right) => left.Latitude == right.Latitude && left.Longitude == right.Longitude;
    public static bool operator !=(GpsPoint left, GpsPoint right) => !(left == right);

    public override bool Equals(object? obj)
    {
        if (obj == null || !(obj is GpsPoint))
            return false;
        return this == (GpsPoint)obj;
    }

    /// <summary>
    /// Each coordinate is shown with seven decimals, e.g. "Lat: 1.5000000, Long: 2.0000000".
    /// </summary>
    public override string ToString() => $"Lat: {Latitude:F7}, Long: {Longitude:F7}";
}
