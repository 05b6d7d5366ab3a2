using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.Common.Service.Contract
{
    /// <summary>
    /// From most to least exact. The minimum required is Rooftop when requireRooftop is set,
    /// otherwise Intersection, so the order matters.
    /// </summary>
    public enum GeocodePrecision { Rooftop, RangeInterpolated, Intersection, Approximate, None }
    public enum GeocodeOutcome
    {
        /// <summary>Unique, single match — caller may apply lat/lng.</summary>
        Resolved,
        /// <summary>Multiple plausible candidates — caller must prompt the user to choose.</summary>
        Ambiguous,
        /// <summary>No match — caller should leave existing coords alone and mark Failed.</summary>
        NotFound
    }
    /// <summary>
    /// One possible match offered when the outcome is Ambiguous.
    /// </summary>
    public record GeocodeCandidate(double Latitude, double Longitude, string? FormattedAddress, GeocodePrecision Precision, string? Provider);
    public interface IGeocodingService
    {
        /// <summary>
        /// Resolve an address to coordinates, consulting the persistent GeocodeResult cache first.
        /// Tiered lookup: exact normalized key → (if still missing) token-boundary prefix trim, one
        /// token at a time, never below "zip + town". Min precision: Rooftop if requireRooftop, else Intersection.
        /// </summary>
        /// <returns>Never null. <see cref="GeocodeResolution.Success"/> tells a hit from a miss;
        /// <see cref="GeocodeResolution.TransientError"/> marks a miss worth retrying. The
        /// empty-address case returns the same result a provider miss would.</returns>
        Task<GeocodeResolution> ResolveAsync(string addressText, bool requireRooftop, CancellationToken ct = default);
    }
}
