/*
 * Finds the time zone of the current request from a "TimeZone" value and uses it to convert
 * request times to UTC. When no usable zone is found, it falls back to UTC.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Dalnetix.Common.Service.Contract.ET;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using TimeZoneConverter;

namespace WebClient.Core.Core.TimeZone
{
    public class WebTimeZoneConverter : Dalnetix.Core.ITimeZoneConverter
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        /// <summary>
        /// Static and shared by all instances. It maps whole-hour offsets to the zone picked for
        /// them, so the system zone list is scanned once per offset.
        /// </summary>
        private static readonly ConcurrentDictionary<int, TimeZoneInfo>
            _offsetCache = new();

        public WebTimeZoneConverter(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }
        
        /// <summary>
        /// Looks in cookies, then headers, then form fields, and returns the first non-empty value.
        /// If none has one, it returns an empty string.
        /// </summary>
        private static string GetHeader(HttpRequest request, string name)
        {
            string val = request.Cookies[name];
            if (!string.IsNullOrEmpty(val)) return val;

            val = request.Headers[name];
            if (!string.IsNullOrEmpty(val)) return val;

            if (request.HasFormContentType)
            {
                val = request.Form[name];
                if (!string.IsNullOrEmpty(val)) return val;
            }

            return string.Empty;
        }

        public TimeZoneInfo GetTimeZoneInfo()
        {
            string tz = GetHeader(_httpContextAccessor.HttpContext.Request, "TimeZone");

            if (string.IsNullOrEmpty(tz))
                return TimeZoneInfo.Utc;

            return ParseTimeZone(tz);
        }
        /// <summary>
        /// Tries a system zone id first, then TZConvert for IANA or Windows ids, then a whole
        /// number of hours. "Europe/Paris" resolves by id, while "5.5" or "abc" fall through to
        /// UTC.
        /// </summary>
        private static TimeZoneInfo ParseTimeZone(string tz)
        {
            // Windows ID (primary)
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById(tz);
            }
            catch (TimeZoneNotFoundException) { }
            catch (InvalidTimeZoneException) { }

            // IANA/Windows (cross-platform)
            if (TZConvert.TryGetTimeZoneInfo(tz, out var result))
                return result;

            // numeric fallback
            if (int.TryParse(tz, out int offset))
            {
                // For "3", this returns the first system zone whose base offset is +03:00. Which
                // zone that is depends on the order of the system list. If no zone matches, UTC is
                // cached for that offset.
                return _offsetCache.GetOrAdd(
                    offset,
                    o =>
                        TimeZoneInfo.GetSystemTimeZones()
                            .FirstOrDefault(x =>
                                x.BaseUtcOffset ==
                                TimeSpan.FromHours(o))
                        ?? TimeZoneInfo.Utc);
            }

            return TimeZoneInfo.Utc;
        }

        /// <summary>
        /// Setting the kind to Unspecified makes the value count as wall-clock time in the
        /// request's zone, whatever its original Kind.
        /// </summary>
        public DateTime ConvertTimeToUtc(DateTime time)
            => TimeZoneInfo.ConvertTimeToUtc(
                DateTime.SpecifyKind(time, DateTimeKind.Unspecified),
                GetTimeZoneInfo());

        /// <summary>
        /// True only when the SysInfo value is "1". A missing entry gives false.
        /// </summary>
        public bool IsEnabled =>
            SysInfoTable.USE_TIMEZONE?.Value == "1";
    }
}
