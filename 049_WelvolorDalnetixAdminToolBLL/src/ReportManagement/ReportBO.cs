/*
 * Loads report definitions, report-server settings, report groups and report lists from the core
 * report business objects, and turns each core value object into this admin tool's own VO through
 * ReportFactory. Groups and lists are built in passes: the parent records first, then child items
 * (and, for lists, privileges) attached by matching their parent id. When applyRpeData is true,
 * the report, group and list results go through the base class's ApplyChangesToList before they
 * are returned. Any exception is rethrown as a BusinessException that keeps the original message
 * and inner exception. Callers reach it only through the shared Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.ReportManagement;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using ReportValues = welvolor.dalnetix.Core.Values.Report;
using ReportObjects = welvolor.dalnetix.Core.Objects.Report;

namespace Welvolor.Dalnetix.AdminTool.BLL.ReportManagement
{
    public class ReportBO : BaseBO
    {
        /// <summary>
        /// Created on the first read of Instance and reused after that, so every caller works with
        /// the same object.
        /// </summary>
        private static ReportBO instance;
        public static ReportBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ReportBO();
                }
                return instance;
            }
        }

        /// <summary>
        /// Private, so the only way to get an instance is the Instance property.
        /// </summary>
        private ReportBO()
        { }
        #region Reports

        /// <summary>
        /// Builds one ReportVO for each standard report, in the order the core list returns them;
        /// an empty source gives an empty list, not null.
        /// </summary>
        public List<ReportVO> ListReports(bool applyRpeData)
        {
            try
            {
                List<ReportVO> reportVOList = new List<ReportVO>();

                foreach (ReportValues.StandardReportVO reportVO in ReportObjects.StandardReportBO.list())
                {
                    ReportVO atReportVO = ReportFactory.CreateATReportVO(reportVO);

                    reportVOList.Add(atReportVO);
                }

                if (applyRpeData)
                {
                    // The list returned by the base method replaces the one built above, so
                    // callers receive its result.
                    reportVOList = base.ApplyChangesToList<ReportVO>(reportVOList, null);
                }

                return reportVOList;

            }
            catch (Exception exc)
            {
                // Callers see only BusinessException; the original exception stays available as
                // InnerException.
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Converts each core RS setting one to one and returns the converted list as built.
        /// </summary>
        public List<RSSettingVO> ListRSSettings(bool applyRpeData)
        {
            try
            {
                List<RSSettingVO> rsSettingVOList = new List<RSSettingVO>();

                foreach (ReportValues.RSSettingVO rsSettingVO in ReportObjects.RSSettingBO.list())
                {
                    RSSettingVO atrsSettingVO = ReportFactory.CreateATRSSettingVO(rsSettingVO);

                    rsSettingVOList.Add(atrsSettingVO);
                }

                return rsSettingVOList;

            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public List<ReportGroupVO> ListReportGroups(bool applyRpeData)
        {
            try
            {
                List<ReportGroupVO> reportGroupVOList = new List<ReportGroupVO>();

                // Groups must be built before the item loop, because every item looks up its
                // parent in this list.
                foreach (ReportValues.ReportGroupVO reportGroupVO in ReportObjects.ReportGroupBO.list())
                {
                    ReportGroupVO atReportGroupVO = ReportFactory.CreateATReportGroupVO(reportGroupVO);
                    reportGroupVOList.Add(atReportGroupVO);
                }

                foreach (ReportValues.ReportGroupItemVO reportGroupItemVO in ReportObjects.ReportGroupItemBO.list())
                {
                    ReportGroupItemVO atReportGroupItemVO = ReportFactory.CreateATReportGroupItemVO(reportGroupItemVO);

                    // Linear search per item: 10 groups and 50 items take up to 500 comparisons.
                    // An item whose ReportGroupId matches no group is dropped, and if two groups
                    // share an Id the item goes to the first.
                    ReportGroupVO rgvo = reportGroupVOList.FirstOrDefault(rg => rg.Id == atReportGroupItemVO.ReportGroupId);
                    if (rgvo != null)
                    {
                        rgvo.ReportGroupItems.Add(atReportGroupItemVO);
                    }
                }

                // Runs after the items are attached, so the base method receives complete groups.
                if (applyRpeData)
                {
                    reportGroupVOList = base.ApplyChangesToList<ReportGroupVO>(reportGroupVOList, null);
                }
                return reportGroupVOList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public List<ReportListVO> ListReportLists(bool applyRpeData)
        {
            try
            {
                List<ReportListVO> reportListVOList = new List<ReportListVO>();

                // Lists are built first, so the item and privilege passes below can find their
                // parents.
                foreach (ReportValues.ReportListVO reportListVO in ReportObjects.ReportListBO.list())
                {
                    ReportListVO atReportListVO = ReportFactory.CreateATReportListVO(reportListVO);
                    reportListVOList.Add(atReportListVO);
                }

                foreach (ReportValues.ReportListItemVO reportListItemVO in ReportObjects.ReportListItemBO.list())
                {
                    ReportListItemVO atReportListItemVO = ReportFactory.CreateATReportListItemVO(reportListItemVO);

                    // Items are matched by ReportListId, and any item without a matching list is
                    // skipped.
                    ReportListVO rLvo = reportListVOList.FirstOrDefault(l => l.Id == atReportListItemVO.ReportListId);
                    if (rLvo != null)
                    {
                        rLvo.ReportListItems.Add(atReportListItemVO);
                    }
                }

                foreach (ReportValues.ReportListPrivilegeVO reportListPrivilegeVO in ReportObjects.ReportListPrivilegeBO.list())
                {
                    ReportListPrivilegeVO atReportListPrivilegeVO = ReportFactory.CreateATReportListPrivilegeVO(reportListPrivilegeVO);

                    // Privileges are matched by ListId instead; unmatched privileges are dropped
                    // in the same way.
                    ReportListVO rLvo = reportListVOList.FirstOrDefault(l => l.Id == atReportListPrivilegeVO.ListId);
                    if (rLvo != null)
                    {
                        rLvo.Privileges.Add(atReportListPrivilegeVO);
                    }
                }

                if (applyRpeData)
                {
                    // Applied only after both items and privileges have been attached.
                    reportListVOList = base.ApplyChangesToList<ReportListVO>(reportListVOList, null);
                }
                return reportListVOList;
            }
            catch (Exception exc)
            {
                // Same wrapping as the other methods, so callers handle a single exception type.
                throw new BusinessException(exc.Message, exc);
            }
        }
        #endregion
    }
}
