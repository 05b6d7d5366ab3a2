/*
 * A page of results that also carries separate activity counts for persons, institutions and
 * users; the constructor only passes the items and total to the base page.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ActivityPagedDataDto<T> : PagedDataDto<T>
    {
        public ActivityPagedDataDto(IEnumerable<T> source, int totalItems)
            : base(source, totalItems)
        {
        }

        public int PersonActivityCount { get; set; }
        public int InstitutionActivityCount { get; set; }
        public int UserActivityCount { get; set; }
    }
}
