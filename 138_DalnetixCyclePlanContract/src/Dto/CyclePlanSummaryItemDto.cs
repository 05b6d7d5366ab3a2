/*
 * One row of a plan summary: a target and decimal figures for scheduled, reported, unreported and
 * unscheduled visits against its frequency.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.CyclePlan.Contract.Dto
{
    public class CyclePlanSummaryItemDto:ObjectWithIdDto
    {
        public CyclePlanSummaryItemDto()
        {
        }

        public virtual CyclePlanTargetDto Target { get; set; }
        public virtual decimal Scheduled { get; set; }
        public virtual decimal Reported { get; set; }
        public virtual decimal Frequency { get; set; }
        public virtual decimal Unreported { get; set; }
        public virtual decimal Unscheduled { get; set; }
    }
}
