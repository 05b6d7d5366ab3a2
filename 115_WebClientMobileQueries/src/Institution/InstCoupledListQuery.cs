/*
 * Paged, sortable list input keyed by an optional personid; every field may be null.
 */
using System;

namespace WebClient.Mobile.Queries.Institution
{
    public class InstCoupledListQuery
    {
        public Guid? personid { get; set; }
        public int? page { get; set; }
        public string sortcolumn { get; set; }
    }
}
