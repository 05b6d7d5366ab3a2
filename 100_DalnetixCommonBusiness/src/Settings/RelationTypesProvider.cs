/*
 * Reads the relation-type catalogue from a module setting's XML. Each child element of the
 * entity-relation-types group becomes one RelationTypeDetail, holding its catchment-pharmacy type,
 * its source and destination entity kinds and two direction labels. A type counts as directional
 * only when both direction names are given. LinkedTargetProvider looks these details up by type id
 * to choose and label link directions.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Dalnetix.Common.Business.Helpers;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.EnumerationTables;
using Dalnetix.Resources;

namespace Dalnetix.Common.Business.Settings
{
    public class RelationTypesProvider : BaseSettingsProvider<RelationTypesSettings>
    {
        public const string RelationTypesGroupKey = "entity-relation-types";
        public const string RelationTypeIdKey = "relation-type-id";
        public const string SourceEntityTypeKey = "source-entity-type";
        public const string DestinationEntityTypeKey = "destination-entity-type";
        public const string DirectRelationDirectionNameKey = "direct-rel-direction-name-key";
        public const string ReversedRelationDirectionNameKey = "reversed-rel-direction-name-key";


        public override RelationTypesSettings ParseSettings(ModuleSetting ms)
        {
            return new RelationTypesSettings
            {
                RelationTypes = this.ParseRelationTypes(ms.Data, RelationTypesGroupKey)
            };
            
        }

        private IList<RelationTypeDetail> ParseRelationTypes(XDocument ms, string relationTypesGroupKey)
        {
            List<RelationTypeDetail> result = new List<RelationTypeDetail>();
            
            // A missing group element yields an empty list, not an error.
            var element = ms.Root.Element(relationTypesGroupKey);
            if (element != null)
            {
                // Only the direct child elements of the group are read as entries; text, comment
                // and nested nodes are not.
                foreach (var descendantNode in element.Elements())
                {
                    // relation-type-id is required: Guid.Parse throws when the attribute is
                    // missing or malformed, and that fails the whole parse.
                    Guid typeId = Guid.Parse((string)descendantNode.Attribute(RelationTypeIdKey));
                    RelatedEntityType sourceEntityType;
                    // The TryParse results are ignored, so a missing or unrecognized entity type
                    // leaves the enum at its default value.
                    Enum.TryParse<RelatedEntityType>((string)descendantNode.Attribute(SourceEntityTypeKey), out sourceEntityType);
                    RelatedEntityType destinationEntityType;
                    Enum.TryParse<RelatedEntityType>((string)descendantNode.Attribute(DestinationEntityTypeKey), out destinationEntityType);

                    var directionalNameDirect = GetAttributeValue(descendantNode.Attribute(DirectRelationDirectionNameKey));
                    var directionalNameReversed = GetAttributeValue(descendantNode.Attribute(ReversedRelationDirectionNameKey));

                    // Example: the direct name is present but the reversed attribute is absent.
                    // GetAttributeValue returns "" for it, so isDirectional is false, although the
                    // direct label is still stored.
                    bool isDirectional = !string.IsNullOrEmpty(directionalNameDirect) && !string.IsNullOrEmpty(directionalNameReversed);
                    
                    RelationTypeDetail detail = new RelationTypeDetail
                    {
                        RelationType = CatchmentPharmacyTypes.ET[typeId],
                        SourceEntityType = sourceEntityType,
                        DestinationEntityType = destinationEntityType,
                        IsDirectional = isDirectional,
                        DirectRelationDirectionName = GetLocalizedRelDirectionName(directionalNameDirect),
                        ReversedRelationDirectionName = GetLocalizedRelDirectionName(directionalNameReversed)

                    };
                    result.Add(detail);
                }
            }

            return result;
        }

        /// <summary>
        /// An absent attribute becomes "", so callers treat missing and empty attributes alike.
        /// </summary>
        private string GetAttributeValue(XAttribute atr)
        {
            if (atr == null)
                return "";

            return atr.Value;
        }

        /// <summary>
        /// When localization returns nothing, the raw key is used as the label, so an untranslated
        /// key is shown as written. An empty key stays empty and is never localized.
        /// </summary>
        private string GetLocalizedRelDirectionName(string rel)
        {
            string name = "";
            
            if (!string.IsNullOrEmpty(rel))
            {
                name = Resource.Localize(rel);
            }

            if (string.IsNullOrEmpty(name))
            {
                name = rel;
            }

            return name;
        }
    }
}
