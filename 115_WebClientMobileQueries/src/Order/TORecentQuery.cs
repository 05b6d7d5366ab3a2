/*
 * A target Guid and an onlymine flag, with optional page and sortcolumn.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class TORecentQuery
    {
        public Guid target { get; set; }
        public bool onlymine { get; set; }
        public int? page { get; set; }
        public string sortcolumn { get; set; }
    }
}
