/*
 * Carries one trnid Guid.
 */
using System;

namespace WebClient.Mobile.Queries.Warehouse
{
    public class WHExportSignedQuery
    {
        public Guid trnid { get; set; }
    }
}
