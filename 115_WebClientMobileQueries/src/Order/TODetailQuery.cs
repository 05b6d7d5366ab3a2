/*
 * Every field is optional: id, targetid, an act string and orderdate.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class TODetailQuery
    {
        public Guid? id { get; set; }
        public Guid? targetid { get; set; }
        public string act { get; set; }
        public DateTime? orderdate { get; set; }
    }
}
