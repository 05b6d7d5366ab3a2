/*
 * Bulk request that sets a target-group flag per contact: each item gives a target id, an optional
 * workplace and the flag.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Common.Models.Search
{
    public class SetTargetGroupBulkQuery
    {
        public List<TargetModel> contacts { get; set; }
    }
    public class TargetModel
    {
        public Guid?      WorkplaceId { get; set; }
        public Guid       TargetId { get; set; }
        public bool       TargetGroup { get; set; }
    }
}
