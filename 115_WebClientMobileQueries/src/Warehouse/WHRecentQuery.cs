/*
 * Same fields as TORecentQuery in a different order: target, onlymine, sortcolumn and page.
 */
using System;

namespace WebClient.Mobile.Queries.Warehouse
{
    public class WHRecentQuery
    {
        public Guid target { get; set; }
        public bool onlymine { get; set; }
        public string sortcolumn { get; set; }
        public int? page { get; set; }
    }
}
