/*
 * Wraps a report group item value object; it can also list every stored item through the
 * ReportGroupItemDO singleton.
 */
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Report;
using welvolor.dalnetix.Data.Sql.Report;

namespace welvolor.dalnetix.Core.Objects.Report
{
    /// <summary>
    /// Business object for report group item.
    /// </summary>
    public class ReportGroupItemBO : IBusinessObject
    {
        private ReportGroupItemVO _vo = new ReportGroupItemVO();

        public ReportGroupItemVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public ReportGroupItemBO() { }
        public ReportGroupItemBO(ReportGroupItemVO pVO)
        {
            // A null argument gives an empty item, so _vo is never null after construction.
            _vo = (null != pVO) ? pVO : new ReportGroupItemVO();
        }


        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public static List<ReportGroupItemVO> list()
        {
            return ReportGroupItemDO.Instance.list();
        }
    }
}
