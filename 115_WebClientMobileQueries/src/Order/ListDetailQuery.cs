/*
 * List input with a required datefrom DateTime and optional target, user, page, sort column and
 * oneday flag.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class ListDetailQuery
    {
        public DateTime datefrom { get; set; }        
        public Guid? targetid { get; set; }
        public Guid? userid { get; set; }
        public int? page { get; set; }
        public string sortcolumn { get; set; }
        public bool? oneday { get; set; }
    }
}
