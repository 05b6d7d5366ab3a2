/*
 * Search criteria for UP values: an optional group type, group key or id, item key, user, related
 * object and period ids, a rights-check switch and keys to filter on.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto.UP
{
    public class UpSearchFilterDto
    {
        public GroupTypeEnum? Type { get; set; }

        public string GroupKey { get; set; }

        public Guid? GroupId { get; set; }

        public string ItemKey { get; set; }

        public Guid? UserId { get; set; }

        public Guid? RelatedObjectId { get; set; }

        public bool DisableRightsCheck { get; set; }

        public Guid? PeriodId { get; set; }

        public IList<string> FilteredKeys { get; set; }
    }
}
