/*
 * A target visit frequency for one rating, org unit, specialization and customer type, valid
 * between two dates. ListVisitFrequencyPlan returns these.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.CyclePlan.Contract.Dto
{
    public class VisitFrequencyPlanDto
    {
        public virtual Guid Id { get; set; }
        public virtual DFItemValueDto Rating { get; set; }
        public virtual Guid OrgUnitId { get; set; }
        public virtual Guid SpecializationId { get; set; }
        public virtual string TargetRating { get; set; }
        public virtual decimal TargetFrequency { get; set; }
        public virtual string CustomerType { get; set; }
        public virtual DateTime ValidFrom { get; set; }
        public virtual DateTime ValidTo { get; set; }
    }
}
