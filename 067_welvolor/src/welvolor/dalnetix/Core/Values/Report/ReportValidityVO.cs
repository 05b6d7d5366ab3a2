/*
 * Value object recording the validation of one StandardReportVO. It holds an internal and a
 * customer validation, each as a date plus who validated it, a free note, and seven version
 * strings, one for each database its property names. The DateTime values default to
 * DateTime.MinValue and the strings to null until set, and no property checks its value.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Report
{
    public class ReportValidityVO : BaseVO
    {
        #region Constructors
        public ReportValidityVO()
        { }
        public ReportValidityVO(Guid pId)
        { Id = pId; }
        #endregion Constructors
        #region Inproperties
        public StandardReportVO Report { get; set; }
        public DateTime InternalDate { get; set; }
        public String InternalValidatedBy { get; set; }
        public DateTime CustomerDate { get; set; }
        public String CustomerValidatedBy { get; set; }
        public String Note { get; set; }
        public String MainDbVersion { get; set; }
        public String ServerDbVersion { get; set; }
        public String SyncDbVersion { get; set; }
        public String SalesDbVersion { get; set; }
        public String AnalysisDbVersion { get; set; }
        public String EzenWebDbVersion { get; set; }
        public String AdminToolDbVersion { get; set; }
        #endregion Inproperties
    }
}
