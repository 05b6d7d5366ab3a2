/*
 * Wraps a report list privilege value object and lists every stored privilege through the
 * ReportListPrivilegeDO singleton.
 */
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Report;
using welvolor.dalnetix.Data.Sql.Report;

namespace welvolor.dalnetix.Core.Objects.Report
{
    /// <summary>
    /// Business object for report list privilege.
    /// </summary>
    public class ReportListPrivilegeBO : IBusinessObject
    {
        #region Properties
        private ReportListPrivilegeVO _vo = new ReportListPrivilegeVO();
        public ReportListPrivilegeVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }
        #endregion

        #region Ctor
        public ReportListPrivilegeBO() { }
        public ReportListPrivilegeBO(ReportListPrivilegeVO pVO)
        {
            // A null argument gives an empty privilege object, so _vo is never null after
            // construction.
            _vo = (null != pVO) ? pVO : new ReportListPrivilegeVO();
        }


        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        #endregion

        #region Methods

        public static List<ReportListPrivilegeVO> list()
        {
            // Static, so no instance or loaded values are needed to read all privileges.
            return ReportListPrivilegeDO.Instance.list();
        }
        #endregion
    }
}
