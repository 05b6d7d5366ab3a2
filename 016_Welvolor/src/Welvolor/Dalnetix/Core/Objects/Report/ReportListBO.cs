/*
 * Wraps a report list and builds its report tree: a list holds report groups, and each group holds
 * standard reports. Groups are fetched once through ReportGroupBO.list and cached. The static
 * RecursiveListLoad fills caller-owned dictionaries keyed by id: groups per list, reports per
 * group, and each distinct report. The static lookups pick the list valid now, find a list by site
 * key, and list lists by role privilege.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Report;
using welvolor.dalnetix.Data.Sql.Report;
using RoleVO = welvolor.dalnetix.Core.Values.RoleVO;

namespace welvolor.dalnetix.Core.Objects.Report
{
    /// <summary>
    /// Business object for report list.
    /// </summary>
    public class ReportListBO : IBusinessObject
    {
        /// <summary>
        /// Set by the first loadGroups call and never cleared, so replacing _vo through Values or
        /// find(Guid) keeps the groups already cached.
        /// </summary>
        private bool _groupsLoaded = false;

        private ReportListVO _vo = new ReportListVO();
        public ReportListVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        private List<ReportGroupVO> _groups = new List<ReportGroupVO>();

        public ReportListBO() { }
        public ReportListBO(ReportListVO pVO)
        {
            // A null argument gives an empty list object, so _vo is never null.
            _vo = (null != pVO) ? pVO : new ReportListVO();
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public List<ReportGroupVO> Groups
        {
            get
            {
                // The first read queries the database; later reads return the cached groups.
                loadGroups();
                return _groups;
            }
        }

        /// <summary>
        /// Ak este nebol BO naplneny o hodnoty z DB, urobi find a naplni _vo
        /// </summary>
        public bool ensureLoaded()
        {
            // A new list has no row to read; a loaded list answers true without a query; otherwise
            // the result of find is returned.
            if (_vo.IsNew) return false;
            return (_vo.IsLoaded) ? true : find();
        }

        public bool find(Guid pId)
        {
            // Replaces the current values with a lookup by id alone.
            _vo = new ReportListVO(pId);
            return find();
        }

        public bool find()
        {
            return ReportListDO.Instance.find(_vo);
        }
        
        public void loadGroups()
        {
            if (!_groupsLoaded)
            {
                _groups = ReportGroupBO.list(_vo);
                _groupsLoaded = true;
            }
        }
        
        /// <summary>
        /// Returns the first list from listAll that is valid now; when none is, the first list.
        /// The method returns null only when there are no lists.
        /// </summary>
        public static ReportListBO getCurrentReportList()
        {
            var lList = ReportListDO.Instance.listAll();
            var lCurrentTime = DateTime.Now;
            foreach (ReportListVO lVO in lList)
            {
                // The start bound is exclusive and the end bound inclusive. With the time now at
                // 10:00, a list valid 08:00–09:00 is skipped and one valid 09:00–12:00 is
                // returned. A list whose ValidFrom is exactly now is not matched.
                if (lVO.ValidFrom < lCurrentTime)
                {
                    //su v poli
                    if (lVO.ValidTo >= lCurrentTime)
                    {
                        //je druha hranica mensia alebo rovna
                        return new ReportListBO(lVO);
                    }
                }
            }
            return (lList.Count > 0) ? new ReportListBO(lList[0]) : null; // fallback: return first report list
        }

        public static ReportListBO getReportListBySiteKey(string pReportListSiteKey)
        {
            ReportListVO lVO;
            lVO = ReportListDO.Instance.findBySiteKey(pReportListSiteKey);
            
            // Only a found value object is wrapped; otherwise the caller gets null.
            if (lVO != null) 
                return new ReportListBO(lVO);
            return null;
        }

        public bool save(UserVO pChangeUser)
        {
            return ReportListDO.Instance.save(Values, pChangeUser);
        }

        public bool delete(UserVO pChangeUser)
        {
            return ReportListDO.Instance.delete(Values, pChangeUser);
        }

        public bool HasPrivilege(RoleVO role)
        {
            return ReportListDO.Instance.HasPrivilege(role, Values);
        }

        public static List<ReportListVO> ListWithPrivilege(RoleVO role)
        {
            return ReportListDO.Instance.ListWithPrivilege(role);
        }

        public static List<ReportListVO> ListWithPrivilege(List<RoleVO> roles)
        {
            var result = new List<ReportListVO>();
            // Results are concatenated per role without merging, so a list granted to two roles
            // appears twice. A role that yields null is skipped.
            foreach (RoleVO role in roles)
            {
                List<ReportListVO> lReportLists = ListWithPrivilege(role);
                if (lReportLists == null)
                {
                    continue;
                }
                else 
                {
                    result.AddRange(lReportLists);
                }
            }
            return result;
        }

        public static List<ReportListVO> list()
        {
            return ReportListDO.Instance.listAll();
        }

        public static void RecursiveListLoad(List<ReportListVO> pReportLists, Dictionary<Guid, List<ReportGroupVO>> pReportGroups, Dictionary<Guid, List<StandardReportVO>> pStandardReports, Dictionary<Guid, StandardReportVO> pUniqueStandardReports)
        {
            // A null collection is ignored. Each list is loaded from the database before its
            // groups and reports are collected.
            if (pReportLists != null)
            {
                foreach (ReportListVO reportList in pReportLists)
                {
                    new ReportListBO(reportList).ensureLoaded();
                    RecursiveListLoad(reportList, pReportGroups, pStandardReports, pUniqueStandardReports);
                }
            }
        }

        /// <summary>
        /// LoadGroups must run first: it stores the list's groups under the list's id, and they are
        /// read back here to load each group's reports.
        /// </summary>
        private static void RecursiveListLoad(ReportListVO pReportList, Dictionary<Guid, List<ReportGroupVO>> pReportGroups, Dictionary<Guid, List<StandardReportVO>> pStandardReports, Dictionary<Guid, StandardReportVO> pUniqueStandardReports)
        {
            // naplni report list a jeho obsah (ReportGroup list)
            LoadGroups(pReportList, pReportGroups, pStandardReports, pUniqueStandardReports);

            var lReportGroups = new List<ReportGroupVO>();

            // This replaces the empty list made above with the list that LoadGroups stored.
            pReportGroups.TryGetValue(pReportList.Id, out lReportGroups);

            // aplikuje Load aj na vnoreny listing group
            foreach (ReportGroupVO item in lReportGroups)
            {
                LoadReports(item, pStandardReports, pUniqueStandardReports);
            }
        }


        /// <summary>
        /// The entry for the list's id is overwritten, so loading the same list twice keeps only
        /// the last set of groups. A null list adds no entry.
        /// </summary>
        private static void LoadGroups(ReportListVO pReportList, Dictionary<Guid, List<ReportGroupVO>> pReportGroups, Dictionary<Guid, List<StandardReportVO>> pStandardReports, Dictionary<Guid, StandardReportVO> pUniqueStandardReports)
        {
            if (pReportList == null)
                return;

            List<ReportGroupVO> lListReportGroups = new List<ReportGroupVO>();

            // naplin listy ReportGroupVO pre ReportListVO, prida do zoznamu
            var lReportList = new ReportListBO(pReportList);
            lReportList.ensureLoaded();
            foreach (ReportGroupVO item in lReportList.Groups)
            {
                var lReportGroup = new ReportGroupBO(item);
                // Loads each group's stored values before the group is recorded.
                lReportGroup.ensureLoaded();                
                lListReportGroups.Add(item);
            }
            pReportGroups[pReportList.Id] = lListReportGroups;
        }

        /// <summary>
        /// Fills pStandardReports under the group's id, overwriting any earlier entry for that
        /// group. A null group adds nothing.
        /// </summary>
        private static void LoadReports(ReportGroupVO group, Dictionary<Guid, List<StandardReportVO>> pStandardReports, Dictionary<Guid, StandardReportVO> pUniqueStandardReports)
        {
            if (group == null)
                return;

            List<StandardReportVO> lListStandardReports = new List<StandardReportVO>();

            // naplni vnori zoznam StandardReportVO  
            var lGroup = new ReportGroupBO(group);
            lGroup.loadReports();
            foreach (StandardReportVO lStandardReport in lGroup.Reports)
            {
                // Links each report's referenced objects before the report is recorded.
                new StandardReportBO(lStandardReport).linkReferencedObjects();                
                lListStandardReports.Add(lStandardReport);
                // TryAdd keeps the first value object stored for a report id, so a report that
                // belongs to several groups is stored only once.
                pUniqueStandardReports.TryAdd(lStandardReport.Id, lStandardReport);
            }
            pStandardReports[group.Id] = lListStandardReports;
        }
    }
}
