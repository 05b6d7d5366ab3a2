/*
 * Counterpart of InstCoupledListQuery keyed by an optional institutionid; every field is nullable.
 */
using System;

namespace WebClient.Mobile.Queries.Person
{
    public class PersCoupledListQuery
    {
        public Guid? institutionid { get; set; }
        public int? page { get; set; }
        public string sortcolumn { get; set; }
    }
}
