/*
 * List filter with a string date range, optional target and owner, a sort column, a required int
 * page that defaults to 0, and an optional pagesize.
 */
using System;

namespace WebClient.Mobile.Queries.Warehouse
{
    public class WarehouseFilteredListQuery
    {
        public Guid? target { get; set; }
        public string datefrom { get; set; }
        public string dateto { get; set; }
        public int page { get; set; }
        public int? pagesize { get; set; }
        public Guid? owner { get; set; }
        public string sortcolumn { get; set; }
    }
}
