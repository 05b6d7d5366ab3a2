/*
 * Carries a single transaction Guid, transid.
 */
using System;

namespace WebClient.Mobile.Queries.Warehouse
{
    public class WHDeletetrnQuery
    {
        public Guid transid { get; set; }
    }
}
