/*
 * A required id Guid with an optional date that stays null when omitted.
 */
using System;

namespace WebClient.Mobile.Queries.Institution
{
    public class DistributorListQuery
    {
        public Guid id { get; set; }

        public DateTime? date { get; set; }
    }
}
