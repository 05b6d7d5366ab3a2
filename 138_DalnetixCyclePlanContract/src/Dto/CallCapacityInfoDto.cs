/*
 * Carries call-capacity figures for one plan: planned visits, working days and the call rates.
 * CallRates stays null unless set.
 */
using System.Collections.Generic;

namespace Dalnetix.CyclePlan.Contract.Dto
{
    public class CallCapacityInfoDto
    {
        public CallCapacityInfoDto()
        {
        }

        public virtual int PlannedVisits { get; set; }
        public virtual int NoOfWorkingDays { get; set; }
        public virtual IList<CallRateDto> CallRates { get; set; }
    }
}
