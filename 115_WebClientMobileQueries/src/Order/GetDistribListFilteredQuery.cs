/*
 * Same exclude and institutionId fields as GetDistribListQuery, plus a required templateid; no
 * inheritance links the two.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Order
{
    public class GetDistribListFilteredQuery
    {
        public IList<Guid> exclude { get; set; }
        public Guid? institutionId { get; set; }
        public Guid templateid { get; set; }
    }
}
