/*
 * Wraps one report group value object and reaches the database through the ReportGroupDO
 * singleton. Reading Reports fetches the group's standard reports once through
 * StandardReportBO.list and caches them. ensureLoaded runs find only for a stored group whose
 * values are not yet loaded. Adding and removing reports, and the static listings, pass straight
 * through to the data object.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Report;
using welvolor.dalnetix.Data.Sql.Report;

namespace welvolor.dalnetix.Core.Objects.Report
{
    /// <summary>
    /// Business object for report group
    /// </summary>
    public class ReportGroupBO : IBusinessObject
    {
        /// <summary>
        /// Set by the first loadReports call. Nothing clears it, so after Values or find(Guid)
        /// replace _vo the cached reports stay those fetched the first time.
        /// </summary>
        private bool _reportsLoaded = false;

        private ReportGroupVO _vo = new ReportGroupVO();
        public ReportGroupVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        private List<StandardReportVO> _reports = new List<StandardReportVO>();

        public ReportGroupBO() { }
        public ReportGroupBO(ReportGroupVO pVO)
        {
            // A null argument gives an empty group rather than a null _vo, so later members can
            // read _vo without a null check.
            _vo = (null != pVO) ? pVO : new ReportGroupVO();
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public List<StandardReportVO> Reports
        {
            get
            {
                // The first read queries the database; later reads return the cached list.
                loadReports();
                return _reports;
            }
        }

        /// <summary>
        /// Ak este nebol BO naplneny o hodnoty z DB, urobi find a naplni _vo
        /// </summary>
        public bool ensureLoaded()
        {
            // A new group has no database row, so it reports false without any query.
            if (_vo.IsNew) return false;
            return (_vo.IsLoaded) ? true : find();
        }

        public bool find(Guid pId)
        {
            // Discards the current values and looks up by id alone; the result tells whether a row
            // was found.
            _vo = new ReportGroupVO(pId);
            return find();
        }

        public bool find()
        {
            return ReportGroupDO.Instance.find(_vo);
        }
        
        public static List<ReportGroupVO> list(ReportListVO pReportList)
        {
            return ReportGroupDO.Instance.list(pReportList);
        }

        public void loadReports()
        {
            if (!_reportsLoaded)
            {
                _reports = StandardReportBO.list(_vo);
                _reportsLoaded = true;
            }
        }

        public void AddReport(StandardReportVO pReport, int pSortOrder, UserVO pChangeUser)
        {
            // Writes the link at once using the current Values, with pSortOrder as the report's
            // position in the group.
            ReportGroupDO.Instance.AddReport(Values, pReport, pSortOrder, pChangeUser);
        }

        public void RemoveReport(StandardReportVO pReport, UserVO pChangeUser)
        {
            ReportGroupDO.Instance.RemoveReport(Values, pReport, pChangeUser);
        }

        public static List<ReportGroupVO> ListForReport(StandardReportVO pReport)
        {
            return ReportGroupDO.Instance.ListForReport(pReport);
        }

        public static List<ReportGroupVO> list()
        {
            return ReportGroupDO.Instance.list();
        }
    }
}
