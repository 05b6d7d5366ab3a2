/*
 * A plan target, either a person or an institution, extending OrderedKeyNameDto with display,
 * address, sort, type, gender and specialization fields.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.CyclePlan.Contract.Dto
{
    public class CyclePlanTargetDto : OrderedKeyNameDto
    {
        public virtual string PrintName { get; set; }
        public virtual string Details { get; set; }
        public virtual PlanType Type { get; set; }
        public virtual string TypeName { get; set; }
        /// <summary>
        /// Unlike the other properties here, this one is not virtual.
        /// </summary>
        public string InstitutionTypeKey { get; set; }
        public virtual string Address { get; set; }
        public virtual string SortName { get; set; }
        public virtual string Gender{ get; set; }
        public virtual string Specialization { get; set; }
    }
}
