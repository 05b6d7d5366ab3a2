/*
 * Search criteria for DF values: an optional group type, group and item keys, user, related
 * object, product and predecessor ids, a period given by id or object, and keys to filter on.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto.DF
{
    public class DFSearchFilterDto
    {
        public GroupType? Type { get; set; }

        public string GroupKey { get; set; }

        public string ItemKey { get; set; }

        public Guid? UserId { get; set; }

        public Guid? RelatedObjectId { get; set; }

        public Guid? ProductId { get; set; }

        /// <summary>
        /// Defaults to false unless a caller sets it.
        /// </summary>
        public bool DisableRightsCheck { get; set; }

        public Guid? PredecessorId { get; set; }

        public Guid? PeriodId { get; set; }

        public PeriodDto Period { get; set; }

        public IList<string> FilteredKeys { get; set; }
    }
}
