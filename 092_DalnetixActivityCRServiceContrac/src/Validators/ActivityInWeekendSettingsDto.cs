/*
 * Settings holder with one list of activity ids, which stays null until a caller assigns it.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.Contract.Validators
{
    public class ActivityInWeekendSettingsDto
    {
        public IList<Guid> IgnoreActivityIds { get; set; }
    }
}
