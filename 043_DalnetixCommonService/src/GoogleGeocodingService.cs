/*
 * Geocodes a free-text address with an HTTP request that returns XML, then turns the response into
 * a GeocodeResolution. The request runs synchronously, and the result is wrapped in an already
 * completed Task. Success is true only when a result exists, is not a partial match, and is
 * rooftop, or is a less precise type when rooftop is not required; PersistStatus records which
 * type it was. Network failures are flagged as transient, while ZERO_RESULTS, partial matches and
 * rejected precision are marked Failed.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Dalnetix.Common.Service.Contract;
using Serilog;

namespace Dalnetix.Common.Service
{
    public class GoogleGeocodingService : IGeocodingService
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<GoogleGeocodingService>();

        public string ApiKey { get; set; }
        public string MapServiceUrlTemplate { get; set; }
        public string Country { get; set; }

        public Task<GeocodeResolution> ResolveAsync(string addressText, bool requireRooftop, CancellationToken ct = default)
        {
            // The template takes the escaped address as {0} and the API key as {1}; a non-blank
            // Country adds a components filter that limits matches to that country.
            string displayAddress = string.Format(MapServiceUrlTemplate, Uri.EscapeDataString(addressText), ApiKey);
            if (!string.IsNullOrWhiteSpace(Country))
            {
                displayAddress = displayAddress + "&components=country:" + Uri.EscapeDataString(Country);
            }
            // The key is replaced by *** before logging so it does not appear in log output.
            Log.Debug("Request URL: {0}", string.IsNullOrEmpty(ApiKey) ? displayAddress : displayAddress.Replace(ApiKey, "***"));

            XElement latElement = null;
            XElement lngElement = null;
            // Stays Resolved for rooftop results; only the non-rooftop branch changes it.
            ManualLocationResolveStatus status = ManualLocationResolveStatus.Resolved;

            try
            {
                WebRequest request = WebRequest.Create(displayAddress);
                // Timeout is in milliseconds, so this is 60 seconds.
                request.Timeout = 60000;
                XDocument document;
                using (WebResponse response = request.GetResponse())
                using (System.IO.Stream stream = response.GetResponseStream())
                {
                    document = XDocument.Load(stream);
                }
                // Only the first result element is used.
                XElement result = document.Element("GeocodeResponse").Element("result");
                if (result == null)
                {
                    XElement statusElement = document.Element("GeocodeResponse").Element("status");
                    Log.Debug("The result is null.");
                    Log.Error("Status: " + statusElement);
                    Log.Error("Error message: " + document.Element("GeocodeResponse").Element("error_message")?.ToString());
                    // ZERO_RESULTS is treated as a definite miss and marked Failed; any other
                    // status returns an unsuccessful result with no persist status.
                    if (statusElement.Value?.ToUpperInvariant().Contains("ZERO_RESULTS") == true)
                    {
                        return Task.FromResult(new GeocodeResolution { Success = false, PersistStatus = ManualLocationResolveStatus.Failed });
                    }
                    return Task.FromResult(new GeocodeResolution { Success = false });
                }

                XElement partialMatch = result.Element("partial_match");
                // A partial_match of true rejects the result even if coordinates exist; a value
                // that does not parse as a bool is treated as a full match.
                if (partialMatch != null && bool.TryParse(partialMatch.Value, out bool isPartial) && isPartial)
                {
                    Log.Debug("Partial match for {0}; discarding result", addressText);
                    return Task.FromResult(new GeocodeResolution { Success = false, PersistStatus = ManualLocationResolveStatus.Failed });
                }

                XElement location = result.Element("geometry").Element("location");
                latElement = location.Element("lat");
                lngElement = location.Element("lng");

                XElement locationType = result.Element("geometry").Element("location_type");
                // Precision is compared to rooftop without regard to case. A missing geometry or
                // location_type element throws and is caught below.
                if (!"rooftop".Equals(locationType.Value, StringComparison.InvariantCultureIgnoreCase))
                {
                    Log.Debug("Not rooftop; address accuracy is {0}", locationType.Value);
                    if (requireRooftop)
                    {
                        return Task.FromResult(new GeocodeResolution { Success = false, PersistStatus = ManualLocationResolveStatus.Failed });
                    }
                    else
                    {
                        Log.Debug("rooftop not required, saving GPS location with less accuracy {0}", locationType.Value);
                        // Maps the reported type to a status, so "geometric_center" becomes the
                        // GEOMETRIC_CENTER status; unknown types fall back to APPROXIMATE.
                        switch (locationType.Value.ToUpper())
                        {
                            case "RANGE_INTERPOLATED":
                                status = ManualLocationResolveStatus.ResolvedByGoogleLocationTypeRANGE_INTERPOLATED;
                                break;
                            case "GEOMETRIC_CENTER":
                                status = ManualLocationResolveStatus.ResolvedByGoogleLocationTypeGEOMETRIC_CENTER;
                                break;
                            case "APPROXIMATE":
                                status = ManualLocationResolveStatus.ResolvedByGoogleLocationTypeAPPROXIMATE;
                                break;
                            default:
                                Log.Debug("Unknown location type {0}", locationType.Value.ToUpper());
                                status = ManualLocationResolveStatus.ResolvedByGoogleLocationTypeAPPROXIMATE;
                                break;
                        }
                    }
                }
                else if (latElement == null || latElement.Value == null || lngElement == null || lngElement.Value == null)
                {
                    Log.Debug("Lat or Lng is null");
                    return Task.FromResult(new GeocodeResolution { Success = false });
                }
            }
            catch (System.Net.WebException e)
            {
                Log.Error(e.Message);
                return Task.FromResult(new GeocodeResolution { Success = false, TransientError = true });
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return Task.FromResult(new GeocodeResolution { Success = false });
            }

            // Parsing uses a dot separator whatever the current culture, so "48.8566" becomes
            // 48.8566 even under a culture whose decimal separator is a comma.
            var numberFormatInfo = new System.Globalization.NumberFormatInfo { NumberDecimalSeparator = "." };
            return Task.FromResult(new GeocodeResolution
            {
                Success = true,
                Latitude = Convert.ToDouble(latElement.Value, numberFormatInfo),
                Longitude = Convert.ToDouble(lngElement.Value, numberFormatInfo),
                PersistStatus = status,
            });
        }
    }
}
