/*
 * Value object linking a ReportGroupVO to a ReportListVO with an Int32 SOrder; it has the same
 * shape as ReportGroupItemVO but points at a report list instead of a single report.
 */
using System;

using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Report
{
    public class ReportListItemVO : BaseVO
    {
        #region Constructors
        public ReportListItemVO()
        { }
        public ReportListItemVO(Guid pId)
        { Id = pId; }
        #endregion Constructors

        #region Properties
        public ReportGroupVO ReportGroup { get; set; }
        public ReportListVO ReportList { get; set; }
        #endregion Properties
        public Int32 SOrder { get; set; }
    }
}
