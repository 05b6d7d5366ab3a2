/*
 * Geocodes a free-text address by fetching an XML document from a URL built from
 * MapServiceUrlTemplate and reading the coordinates of its single result item. The whole exchange
 * runs synchronously inside ResolveAsync, which wraps every outcome in an already completed task.
 * Failures come back as GeocodeResolution flags instead of exceptions. Network errors are marked
 * transient, while other errors and empty or ambiguous answers are not. Only a unique, precise
 * enough item with both coordinates counts as success.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

using System.Xml.Linq;

using Serilog;

using Dalnetix.Common.Service.Contract;


namespace Dalnetix.Common.Service
{
    public class MapyCzGeocodingService : IGeocodingService
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<MapyCzGeocodingService>();

        /// <summary>
        /// Composite format string whose {0} placeholder receives the URL-escaped address; it has
        /// to be set before ResolveAsync is called.
        /// </summary>
        public string MapServiceUrlTemplate { get; set; }

        public Task<GeocodeResolution> ResolveAsync(string addressText, bool requireRooftop, CancellationToken ct = default)
        {
            string url = string.Format(MapServiceUrlTemplate, Uri.EscapeDataString(addressText));
            Log.Debug("Request URL: {0}", url);

            XAttribute lat = null;
            XAttribute lng = null;

            NumberFormatInfo numberFormatInfo;
            try
            {
                WebRequest req = WebRequest.Create(url);
                // Timeout is in milliseconds, so the request gives up after 60 seconds, and the
                // resulting WebException is reported as transient.
                req.Timeout = 60 * 1000;

                XDocument doc;
                using (WebResponse webResponse = req.GetResponse())
                using (Stream response = webResponse.GetResponseStream())
                {
                    doc = XDocument.Load(response);
                }

                XElement el = doc.Element("result");

                // Exactly one item is required: zero hits and several ambiguous hits are both
                // reported as NotFound, and the point's message attribute is logged.
                if (doc.Element("result").Element("point").Elements("item")?.Count() != 1)
                {
                    XAttribute attribute = el.Element("point").Attribute("message");
                    Log.Debug("The result is null or multiple results found.");
                    Log.Error("Status: " + attribute);
                    return Task.FromResult(new GeocodeResolution
                    {
                        Success = false,
                        PersistStatus = ManualLocationResolveStatus.NotFound,
                    });
                }
                XAttribute attribute2 = el.Element("point").Element("item").Attribute("source");
                // When rooftop precision is required, a hit from any source other than "addr" is
                // not precise enough to persist, so it is reported as not found.
                if (requireRooftop && attribute2.Value != "addr")
                {
                    Log.Debug("The attribute ({0}) is not correct.", attribute2.Value);
                    return Task.FromResult(new GeocodeResolution
                    {
                        Success = false,
                        PersistStatus = ManualLocationResolveStatus.NotFound,
                    });
                }
                lng = el.Element("point").Element("item").Attribute("x");
                lat = el.Element("point").Element("item").Attribute("y");
                // The service's x attribute is read as longitude and y as latitude; a missing one
                // fails without a PersistStatus, unlike the NotFound cases above.
                if (lat == null || lat.Value == null || lng == null || lng.Value == null)
                {
                    Log.Debug("Lat or Lng is null");
                    return Task.FromResult(new GeocodeResolution { Success = false });
                }
            }
            catch (WebException ex)
            {
                // WebException covers connection failures, timeouts and HTTP error statuses raised
                // by GetResponse, all flagged as transient.
                Log.Error(ex.Message);
                return Task.FromResult(new GeocodeResolution { Success = false, TransientError = true });
            }
            catch (Exception ex)
            {
                // Any other exception fails without the transient flag, for example malformed XML
                // or a null reference from a missing result or point element.
                Log.Error(ex.Message);

                return Task.FromResult(new GeocodeResolution { Success = false });
            }

            // Parsing with "." as the decimal separator makes a value such as "14.4378" read as
            // 14.4378 under any current culture, including cultures that use a comma.
            numberFormatInfo = new NumberFormatInfo { NumberDecimalSeparator = "." };
            return Task.FromResult(new GeocodeResolution
            {
                Success = true,
                Latitude = Convert.ToDouble(lat.Value, numberFormatInfo),
                Longitude = Convert.ToDouble(lng.Value, numberFormatInfo),
                PersistStatus = ManualLocationResolveStatus.Resolved,
            });
        }
    }
}
