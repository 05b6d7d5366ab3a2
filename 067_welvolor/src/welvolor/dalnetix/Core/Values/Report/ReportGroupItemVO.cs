/*
 * Value object linking a ReportGroupVO to one StandardReportVO and carrying an Int32 SOrder; the
 * parameterless constructor leaves Id unset, and the Guid one assigns it.
 */
using System;

using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Report
{
    public class ReportGroupItemVO : BaseVO
    {
        #region Constructors
        public ReportGroupItemVO()
        { }
        public ReportGroupItemVO(Guid pId)
        { Id = pId; }
        #endregion Constructors

        #region Inproperties
        public ReportGroupVO ReportGroup { get; set; }
        public StandardReportVO Report { get; set; }
        #endregion Inproperties
        public Int32 SOrder { get; set; }
    }
}
