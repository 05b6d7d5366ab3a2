using Dalnetix.Common.Service.Contract.Dto;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Settings
{
    /// <summary>
    /// Settings for relation types. The list starts empty.
    /// </summary>
    public class RelationTypesSettings
    {
        public RelationTypesSettings()
        {
            RelationTypes = new List<RelationTypeDetail>();
        }

        public IList<RelationTypeDetail> RelationTypes { get; set; }

    }

    /// <summary>
    /// Describes a relation type with the entity type at each end and the display names for both
    /// directions.
    /// </summary>
    public class RelationTypeDetail
    {
        public DramerexTypeDto RelationType { get; set; }
        public RelatedEntityType SourceEntityType { get; set; }
        public RelatedEntityType DestinationEntityType { get; set; }

        /// <summary>
        /// Indicates, whether reversed relation should be show too (eg. Office-Attendee)
        /// </summary>
        public bool IsDirectional { get; set; }

        /// <summary>
        /// displayed name of direct relation eg. Assistent -> lekare
        /// </summary>
        public string DirectRelationDirectionName { get; set; }

        /// <summary>
        /// displayed name of reversed relation eg. Lekar -> assistent
        /// </summary>
        public string ReversedRelationDirectionName { get; set; }

        /// <summary>
        /// Throws if RelationType is null, and so does ToString.
        /// </summary>
        private string Name => RelationType.Name;

        public override string ToString()
        {
            return Name;
        }
    }
}
