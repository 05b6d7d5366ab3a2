/*
 * Builds admin-tool views of periods, of period assignments per branch org unit, and of target
 * groups from the core business objects, converting each item with PeriodFactory. Each list method
 * can overlay pending changes through ApplyChangesToList, and failures are rethrown as
 * BusinessException with the original message. ListTargetGroups also keeps only the groups whose
 * validity range overlaps the requested dates.
 */
using welvolor.dalnetix.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.Periods;
using TelsaVio.Core.Objects;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using welvolor.dalnetix.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace Welvolor.Dalnetix.AdminTool.BLL.Periods
{
    public class PeriodBO : BaseBO
    {
        #region Instance

        /// <summary>
        /// Single shared instance created lazily by Instance; the private constructor keeps other
        /// code from creating more.
        /// </summary>
        private static PeriodBO instance;
        public static PeriodBO Instance
        {
            get
            {
                if (instance == null)
                    instance = new PeriodBO();
                return instance;
            }
        }
        private PeriodBO()
        { }

        #endregion

        public List<PeriodVO> ListPeriods(bool pIncludeNullOption, bool applyRPEData)
        {
            try
            {
                List<PeriodVO> perVO = new List<PeriodVO>();
                foreach (var per in welvolor.dalnetix.Core.Objects.PeriodBO.listPeriods())
                {
                    var varPerVO = PeriodFactory.CreateATPeriodVO(per);
                    perVO.Add(varPerVO);
                }
                // The optional "None" entry has Guid.Empty and spans DateTime.MinValue to
                // DateTime.MaxValue. It is inserted at index 0 before changes are applied, so it
                // also passes through ApplyChangesToList.
                if (pIncludeNullOption)
                {
                    var perNone = new PeriodVO() { Id = Guid.Empty, Name = "None", DateFrom = DateTime.MinValue, DateTo = DateTime.MaxValue };
                    perVO.Insert(0, perNone);
                }
                if (applyRPEData)
                {
                    perVO = this.ApplyChangesToList(perVO);
                }
                return perVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }


        /// <summary>
        /// Same mapping as ListPeriods, but from the core list with counts and without a "None"
        /// entry.
        /// </summary>
        public List<PeriodVO> ListPeriodsWithCount(bool applyRPEData)
        {
            try
            {
                List<PeriodVO> perWithCounts = new List<PeriodVO>();
                foreach (var per in welvolor.dalnetix.Core.Objects.PeriodBO.listPeriodsWithCount())
                {
                    var varPerVO = PeriodFactory.CreateATPeriodVO(per);
                    perWithCounts.Add(varPerVO);
                }
                if (applyRPEData)
                {
                    perWithCounts = this.ApplyChangesToList(perWithCounts);
                }
                return perWithCounts;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }



        public List<OrgUnitWithAssignmentsVO> ListOrgUnitsWithAssignments(bool pApplyRPEData, string pTypeKey)
        {
            try
            {
                List<OrgUnitWithAssignmentsVO> retVal = new List<OrgUnitWithAssignmentsVO>();
                // Only branch org units are listed, and no changes are applied to them.
                var orgUnits = ATCommonBO.Instance.ListOrgUnits(false, ATOrgUnitVO.OUType.Branch);
                foreach (var ou in orgUnits)
                {
                    var ouwa = new OrgUnitWithAssignmentsVO(ou.Id) { Name = ou.Name };
                    // listPeriodAssignments runs again for each org unit, so with three branches
                    // the query runs three times. An assignment is kept only when its org unit
                    // matches this one and it has a period.
                    foreach (var pa in welvolor.dalnetix.Core.Objects.PeriodBO.listPeriodAssignments(pTypeKey))
                    {
                        if (pa.OrgUnit != null && pa.OrgUnit.Id == ouwa.OrgUnitId && pa.Period != null)
                            ouwa.Assignments.Add(PeriodFactory.CreatePeriodAssignmentVO(pa));
                    }
                    retVal.Add(ouwa);
                }
                if (pApplyRPEData) retVal = this.ApplyChangesToList(retVal);
                return retVal;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }



        public List<TargetGroupVO> ListTargetGroups(bool pApplyRPEData, DateTime from, DateTime to)
        {
            try
            {
                List<TargetGroupVO> retVal = new List<TargetGroupVO>();
                foreach (var dynFldItem in DynFldItemBO.listTargetGroups())
                {
                    var tgVO = PeriodFactory.CreateTargetGroupVO(dynFldItem);
                    
                    // Both assignment lists are loaded in full for every target group and then
                    // filtered by matching target group id.
                    foreach (var org in TelsaVio.Core.Objects.OrgUnitBO.listAllTargetGroupAssignments())
                    {
                        if (org.TargetGroup.Id == tgVO.Id)
                            tgVO.Assignments.Add(PeriodFactory.CreateTargetGroupAssignmentVO(org));
                    }
                    foreach (var user in welvolor.dalnetix.Core.Objects.BaseBO<welvolor.dalnetix.Core.Values.TargetGroupUserEditabilityVO, TargetGroupUserEditabilityDO>.List())
                    {
                        if (user.TargetGroup.Id == tgVO.Id)
                            tgVO.UserAssignments.Add(PeriodFactory.CreateTargetGroupUserAssignmentVO(user));
                    }
                    retVal.Add(tgVO);
                }
                if (pApplyRPEData) retVal = retVal.ApplyChangesToList();

                // Keeps a group when its range overlaps from..to, treating a null bound as open; a
                // group valid on days 10 to 20 is kept for a window of 15 to 30 but dropped for 21
                // to 30. The filter runs after changes are applied, so edited dates count.
                retVal = retVal.Where(tg =>
                {
                    // if tg dynfldtem date is not in period -> remove
                    if (
                        (tg.DateValidFrom == null || tg.DateValidFrom <= to)
                    && (tg.DateValidTo == null || tg.DateValidTo >= from))
                        return true;

                    return false;
                }).ToList();

                return retVal;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

    }
}
