/*
 * Wraps a report list item value object and lists every stored item through the ReportListItemDO
 * singleton.
 */
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Report;
using welvolor.dalnetix.Data.Sql.Report;

namespace welvolor.dalnetix.Core.Objects.Report
{
    /// <summary>
    /// Business object for report list item.
    /// </summary>
    public class ReportListItemBO : IBusinessObject
    {
        #region Properties
        private ReportListItemVO _vo = new ReportListItemVO();
        public ReportListItemVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }
        #endregion

        #region Ctor
        public ReportListItemBO() { }
        public ReportListItemBO(ReportListItemVO pVO)
        {
            // A null argument gives an empty item, so _vo is never null after construction.
            _vo = (null != pVO) ? pVO : new ReportListItemVO();
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        #endregion

        #region Methods

        public static List<ReportListItemVO> list()
        {
            // Static, so no instance or loaded values are needed to read all items.
            return ReportListItemDO.Instance.list();
        }
        #endregion
    }
}
