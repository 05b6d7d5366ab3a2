/*
 * Settings listing TO_templates ids, TO_states values and the org units for which the check
 * applies.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.Contract.Settings
{
    public class TOPreconditionValidatorSettings
    {
        public IList<Guid> TO_templates { get; set; }

        public IList<string> TO_states { get; set; }

        public IList<Guid> EnableForOrgUnit { get; set; }
    }
}
