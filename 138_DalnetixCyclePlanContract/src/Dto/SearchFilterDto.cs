/*
 * Search criteria for SearchCyclePlans: an optional date range, state ids, period, user and
 * template, and whether to load details.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.CyclePlan.Contract.Dto
{
    public class SearchFilterDto
    {
        public SearchFilterDto()
        {
            // States starts as an empty list and LoadDetail as false.
            States = new List<Guid>();
            LoadDetail = false;
        }

        public bool LoadDetail { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public IList<Guid> States { get; set; }

        public Guid? Period { get; set; }
        public Guid? User { get; set; }
        public Guid? Template { get; set; }
    }
}
