/*
 * A list of Guids to exclude plus an optional institutionId; exclude is null when omitted.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Order
{
    public class GetDistribListQuery
    {
        public IList<Guid> exclude { get; set; }
        public Guid? institutionId { get; set; }
    }
}
