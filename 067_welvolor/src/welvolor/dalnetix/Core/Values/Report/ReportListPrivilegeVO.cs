/*
 * Value object pairing a RoleVO with a ReportListVO; both references start null, and the Guid
 * constructor only assigns the inherited Id.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Report
{
    public class ReportListPrivilegeVO : BaseVO
    {
        #region Constructors
        public ReportListPrivilegeVO()
        { }
        public ReportListPrivilegeVO(Guid pId)
        { Id = pId; }
        #endregion Constructors

        #region Properties
        public RoleVO Role { get; set; }
        public ReportListVO ReportList { get; set; }
        #endregion Properties
    }
}
