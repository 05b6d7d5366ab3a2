/*
 * Flat record of one plan item's current and proposed rating and frequency, with status id and
 * note. Most fields are nullable, unlike those on CyclePlanItemDto.
 */
using System;

namespace Dalnetix.CyclePlan.Contract.Dto
{
    public class CyclePlanItemAuditDto
    {
        public Guid? Id { get; set; }
        public Guid PlanId { get; set; }
        public PlanType? Type { get; set; }
        public Guid? TargetId { get; set; }
        public Guid? StatusId { get; set; }
        public string CurrentRating { get; set; }
        public string ProposedRating { get; set; }
        public decimal? CurrentFreq { get; set; }
        public decimal? ProposedFreq { get; set; }
        public string Note { get; set; }
    }
}
