/*
 * Cycle plan module settings: final state names, a history period count and two boolean switches.
 */
using System.Collections.Generic;

namespace Dalnetix.CyclePlan.Contract.Dto
{
    public class CpModuleSettingDto
    {
        public CpModuleSettingDto()
        {
            // An empty list, so callers can add without a null check.
            FinalStates = new List<string>();
        }

        public IList<string> FinalStates { get; set; }

        public int PeriodHistoryCount { get; set; }

        public bool UseGeneralDefault { get; set; }

        public bool UseHistoryForce { get; set; }
    }
}
