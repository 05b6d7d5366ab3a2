/*
 * Describes a single report. It holds per-language captions and descriptions, a report key, and
 * whether the report runs locally or remotely. It also holds the matching local or server
 * definition, a load flag and an optional StandardReportVO link.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values.Report;

namespace TelsaVio.Core.Values.Report
{
    public class RSReportVO
    {
        public Dictionary<string, string> Captions { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> Descriptions { get; set; } = new Dictionary<string, string>();
        public string ReportKey { get; set; } = "";
        public ReportProcessingMode ProcessingMode { get; set; }
        public RSLocalReportVO LocalReport { get; set; }
        public RSServerReportVO ServerReport { get; set; }
        public bool IsLoaded { get; set; }
        /// <summary>
        /// True whenever StandardReport is set, whatever IsLoaded says.
        /// </summary>
        public bool IsLoadedFromStandardReport => StandardReport != null;
        public StandardReportVO StandardReport { get; set; }
        public enum ReportProcessingMode { Local, Remote }

        /// <summary>
        /// Looks up the caption in this order: the exact language key, then the entry under the
        /// empty-string key, then the first value the dictionary enumerates, and finally an empty
        /// string. For example, with only {"en": "Sales"}, asking for "de" returns "Sales". Because
        /// TryGetValue is used, a null lang throws ArgumentNullException.
        /// </summary>
        public string CaptionByLang(string lang)
        {
            if (Captions.TryGetValue(lang, out var c))
                return c;
            if (Captions.TryGetValue("", out c))
                return c;
            foreach (var v in Captions.Values)
                return v;
            return "";
        }

        /// <summary>
        /// Uses the same fallback order as CaptionByLang, but reads the Descriptions dictionary.
        /// </summary>
        public string DescriptionByLang(string lang)
        {
            if (Descriptions.TryGetValue(lang, out var d))
                return d;
            if (Descriptions.TryGetValue("", out d))
                return d;
            foreach (var v in Descriptions.Values)
                return v;
            return "";
        }
    }
}
