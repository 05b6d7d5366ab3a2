/*
 * Carries one trnid Guid, the same shape as WHExportSignedQuery.
 */
using System;

namespace WebClient.Mobile.Queries.Warehouse
{
    public class WHGetAttachmentQuery
    {
        public Guid trnid { get; set; }
    }
}
