/*
 * An optional date and user Guid, both null when not supplied.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class TODaySummaryQuery
    {
        public DateTime? date { get; set; }
        public Guid? userid { get; set; }
    }
}
