/*
 * Sorts report type key strings into three badges, using exact matches first and then an ordinal
 * prefix check.
 */
namespace Dalnetix.Dashboard.Service.Contract.Dto
{
    using System;

    public enum ReportBadge
    {
        Online,
        Dashboard,
        Offline,
    }

    public static class ReportBadges
    {
        public static ReportBadge FromTypeKey(string typeKey)
        {
            // This runs before the prefix test, so RT_LOCAL_HTML gets Dashboard and not Offline.
            if (typeKey == "RT_DASHBOARD_PAGE" || typeKey == "RT_LOCAL_HTML")
                return ReportBadge.Dashboard;
            // Null or unmatched keys fall through to Online.
            if (typeKey != null && typeKey.StartsWith("RT_LOCAL_", StringComparison.Ordinal))
                return ReportBadge.Offline;
            return ReportBadge.Online;
        }
    }
}
