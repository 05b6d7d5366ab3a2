/*
 * Paging and sorting inputs for an EForm list; unset, page is 0 and targetid is Guid.Empty.
 */
using System;

namespace WebClient.Mobile.Queries.EForm
{
    public class EFormFilteredListQuery
    {
        public Guid targetid { get; set; }
        public string type { get; set; }
        public int page { get; set; }
        public string sortcolumn { get; set; }
    }
}
