/*
 * One call rate, optionally scoped by org unit and activity type; ListCallRates returns these.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.CyclePlan.Contract.Dto
{
    public class CallRateDto:ObjectWithIdDto
    {
        public virtual Guid? OrgUnitId { get; set; }
        public virtual Guid? ActivityTypeId { get; set; }
        public virtual decimal Rate { get; set; }
    }
}
