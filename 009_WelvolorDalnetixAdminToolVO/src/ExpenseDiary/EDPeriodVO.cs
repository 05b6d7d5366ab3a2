/*
 * Describes an expense diary period with a title, valid, warning and closing dates, a sort order
 * and its org-unit links. IsValid tests the valid window against a caller's range through
 * BEVO.AreDateRangesIntersecting. Clone copies the period together with each link.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Title")]
    [EntityLocalizableKey("Expense Diary Period")]
    public class EDPeriodVO : BEVO
    {
        public EDPeriodVO()
            : base()
        {
            this.Id = Guid.NewGuid();
        }
        public EDPeriodVO(Guid pId)
            : base()
        {
            this.Id = pId;
        }

        [Synchronization]
        public string Title { get; set; }

        [Synchronization]
        public DateTime? DateValidFrom { get; set; }

        [Synchronization]
        public DateTime? DateValidTo { get; set; }

        [Synchronization]
        public DateTime? DateWarn { get; set; }

        [Synchronization]
        public DateTime? DateClose { get; set; }

        [ChildSynchronization]
        public List<EDPeriodOrgUnitVO> PeriodOrgUnits { get; set; }

        [Synchronization]
        public int Sorder { get; set; }

        /// <summary>
        /// Either bound of either range may be null; how a null bound counts is decided inside
        /// AreDateRangesIntersecting.
        /// </summary>
        public bool IsValid(DateTime? pDateFrom, DateTime? pDateTo)
        {
            return BEVO.AreDateRangesIntersecting(this.DateValidFrom, this.DateValidTo, pDateFrom, pDateTo);
        }

        public override AtVO Clone(bool pCloneId)
        {
            EDPeriodVO Result = new EDPeriodVO();
            if (pCloneId) { Result.Id = this.Id; } // Clone with the same Id
            Result.Title = this.Title;
            Result.DateValidFrom = this.DateValidFrom;
            Result.DateValidTo = this.DateValidTo;
            Result.DateWarn = this.DateWarn;
            Result.DateClose = this.DateClose;
            Result.Sorder = this.Sorder;
            // Each link is cloned with the same pCloneId through EDPeriodOrgUnitVO.Clone. If
            // PeriodOrgUnits is null, this prepared list is dropped and the clone's list stays
            // null rather than empty.
            List<EDPeriodOrgUnitVO> list = new List<EDPeriodOrgUnitVO>();
            if (this.PeriodOrgUnits != null)
            {
                foreach (EDPeriodOrgUnitVO vo in this.PeriodOrgUnits)
                {
                    list.Add((EDPeriodOrgUnitVO)vo.Clone(pCloneId));
                }
                Result.PeriodOrgUnits = list;
            }
            return Result;
        }
    } 
}
