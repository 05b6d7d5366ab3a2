/*
 * Holds the source entity type and id shared by the load and process steps of one GetData call.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Business.Settings
{
    public class LinkedTargetContext
    {
        public RelatedEntityType SourceEntity { get; set; }
        public Guid SourceEntityId { get; set; }
    }
}
