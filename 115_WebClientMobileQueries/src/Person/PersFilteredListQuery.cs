/*
 * Search, paging, sorting and filters for a person list, including patients and primary flags;
 * every field is nullable.
 */
using System;

namespace WebClient.Mobile.Queries.Person
{
    public class PersFilteredListQuery
    {
        public string search { get; set; }
        public int? page { get; set; }
        public string sortcolumn { get; set; }
        public bool? targetgroup { get; set; }
        public bool? patients { get; set; }
        public bool? primary { get; set; }
        public Guid? repid { get; set; }
        public DateTime? date { get; set; }
        /// <summary>
        /// The initializer sets 10 when the field is never assigned; an explicit null still
        /// overrides it.
        /// </summary>
        public int? pageSize { get; set; } = 10;
    }
}
