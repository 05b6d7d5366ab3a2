/*
 * Reads the main database version from system info and checks whether a report validity record
 * matches it.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Report;
using welvolor.dalnetix.Data.Sql.Report;

namespace welvolor.dalnetix.Core.Objects.Report
{
	public static class ReportValidityBO
	{
        public static string GetCurrentMainDbVersion()
        {
            return TelsaVio.Data.Sql.SystemInfoDO.Instance.findValue("DB_VERSION", false);
        }

        public static bool IsValid(ReportValidityVO validity, string mainDbVersion)
        {
            if (validity == null)
                return false; //tato situcia by nemala nastat

            // A null MainDbVersion makes the record valid for any database version. Otherwise the
            // comparison is case-sensitive, so "a" against "A" fails.
            if ((validity.MainDbVersion != null) && (!validity.MainDbVersion.Equals(mainDbVersion)))
                return false;

            return true;
        }
    }
}
