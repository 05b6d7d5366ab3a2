/*
 * A planning period for one user and target group, with its start and key dates, an optional plan
 * and template id, and available actions. GetNextPeriod, Generate and PerformAction in
 * ICyclePlanService take it.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.CyclePlan.Contract.Dto
{
    public class CyclePlanPeriodDto
    {
        public virtual Guid PeriodId { get; set; }

        public virtual string PeriodName { get; set; }

        public virtual DateTime PeriodStartDate { get; set; }

        public virtual Guid TargetGrpId { get; set; }

        public virtual string TargetGrpName { get; set; }

        public virtual Guid UserId { get; set; }

        public virtual string UserName { get; set; }

        /// <summary>
        /// Nullable, so a period can be described before any plan is tied to it.
        /// </summary>
        public virtual Guid? PlanId { get; set; }

        public virtual IList<ActionDto> AvailableActions { get; set; }

        public virtual DateTime OpenDate { get; set; }

        public virtual DateTime RepCloseDate { get; set; }

        public virtual DateTime AsmCloseDate { get; set; }

        public Guid? TemplateId { get; set; }
    }
}
