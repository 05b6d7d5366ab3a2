/*
 * Order list filter with an unparsed string datefrom, an optional user Guid, page, sort column and
 * oneday flag.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class OrderFilteredListQuery
    {
        public string datefrom { get; set; }
        public Guid? user { get; set; }
        public int? page { get; set; }
        public string sortcolumn { get; set; }
        public bool? oneday { get; set; }
    }
}
