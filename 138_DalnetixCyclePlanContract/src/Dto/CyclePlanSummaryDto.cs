/*
 * Summary of one plan: its period, target group, user and status, plus one row per target of visit
 * counts. GetPlanSummary returns it.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.CyclePlan.Contract.Dto
{
    public class CyclePlanSummaryDto
    {
        public CyclePlanSummaryDto()
        {
            // Starts empty so a summary with no rows still has a list to enumerate.
            Items = new List<CyclePlanSummaryItemDto>();
        }

		public virtual Guid PeriodId { get; set; }
		public virtual string PeriodName { get; set; }
		public virtual DateTime PeriodStartDate { get; set; }
		public virtual DateTime PeriodEndDate { get; set; }
		public virtual DateTime RepCloseDate { get; set; }
		public virtual Guid TargetGrpId { get; set; }
		public virtual string TargetGrpName { get; set; }
		public virtual Guid UserId { get; set; }
		public virtual string UserName { get; set; }
		public virtual Guid? PlanId { get; set; }
		public virtual OrderedKeyNameDto Status { get; set; }
        public IList<CyclePlanSummaryItemDto> Items { get; set; }
    }
}
