/*
 * Carries a single required institution Guid, the same shape as TOGetChainProviderQuery.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class TOGetInstitutionDetailQuery
    {
        public Guid institutionId { get; set; }
    }
}
