/*
 * Same fields as OrderFilteredListQuery; datefrom is a string here, so turning it into a date
 * falls to the consumer.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class ManFilteredListQuery
    {
        public string datefrom { get; set; }
        public Guid? user { get; set; }
        public int? page { get; set; }
        public string sortcolumn { get; set; }
        public bool? oneday { get; set; }
    }
}
