/*
 * Parameters for finding linked targets by person or institution, user and type key, as valid on a
 * given date.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class LinkedTargetSearchParam
    {
        public LinkedTargetSearchParam()
        {
            // Starts at the current local time, not UTC, so the search applies as of construction
            // unless ValidDate is set.
            this.ValidDate = DateTime.Now;
        }

        public Guid? PersonId { get; set; }
        public Guid? InstitutionId { get; set; }
        public DateTime ValidDate { get; set; }
        public Guid UserId { get; set; }
        public string TypeKey { get; set; }
    }
}
