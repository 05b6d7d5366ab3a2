/*
 * Carries a single required institution Guid.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class TOGetChainProviderQuery
    {
        public Guid institutionId { get; set; }
    }
}
