/*
 * Names a relation source by id, type and display name and lists its relation types; RelationTypes
 * is a public field and starts null.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Common.Models.Search
{
    public class RelationModel
    {
        public Guid SourceId { get; set; }
        public RelatedEntityType SourceType { get; set; }
        public string SourceName { get; set; }
        public IList<RelationTypeDetail> RelationTypes;
    }
}
