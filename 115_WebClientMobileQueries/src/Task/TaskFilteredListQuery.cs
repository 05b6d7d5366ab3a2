/*
 * Task list filter with an unparsed string datefrom, search text, an optional onlymine flag and
 * user Guid, and paging and sorting.
 */
using System;

namespace WebClient.Mobile.Queries.Task
{
    public class TaskFilteredListQuery
    {
        public string datefrom { get; set; }
        public string search { get; set; }
        public bool? onlymine { get; set; }
        public Guid? user { get; set; }
        public int? page { get; set; }
        public string sortcolumn { get; set; }
    }
}
