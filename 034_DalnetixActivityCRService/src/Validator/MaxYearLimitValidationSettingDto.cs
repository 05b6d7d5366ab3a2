/*
 * Holds the parsed settings for the yearly activity cap: the FSM states that count, and, for each
 * validated activity type, which types are counted and the error to show.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class MaxYearLimitValidationSettingDto
    {
        public IList<Guid> AcceptedStateIds { get; set; }

        public List<ValidationType> CheckedActivityTypes { get; set; }

        public class ValidationType
        {
            public Guid ValidatedTypeId { get; set; }

            public List<Guid> CheckedTypeIds { get; set; }

            public string ErrorMessage { get; set; }
        }
    }
}
