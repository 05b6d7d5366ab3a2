/*
 * Search text, paging, sorting and filters for an institution list; every field except isBillTo
 * accepts null.
 */
using System;

namespace WebClient.Mobile.Queries.Institution
{
    public class InstFilteredListQuery
    {
        public string search { get; set; }
        public int? page { get; set; }
        public string sortcolumn { get; set; }
        public bool? targetgroup { get; set; }
        public Guid? repid { get; set; }
        public DateTime? date { get; set; }
        /// <summary>
        /// The initializer gives 10 when the field is never assigned, but an explicit null still
        /// replaces it.
        /// </summary>
        public int? pageSize { get; set; } = 10;
        public bool isBillTo  { get; set; }
    }
}
