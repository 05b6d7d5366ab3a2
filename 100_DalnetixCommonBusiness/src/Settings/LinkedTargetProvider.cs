/*
 * Finds the catchment-pharmacy links that touch a given person or institution and describes the
 * entity at the other end of each, with a relation direction and, for directional types, a label.
 * LoadData records in the shared LinkedTargetContext which kind of entity is the source and what
 * its id is. ProcessData hands that same context to CreateDto, so LoadData must run on a context
 * before ProcessData uses it. Direction flags and labels come from RelationTypesProvider's
 * relation-type settings, which must be assigned before ProcessData runs. This provider can delete
 * links by id but cannot create them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Business.Helpers;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.Common.Business.Settings
{
    public class LinkedTargetProvider : BaseLinkedTargetProvider<LinkedTargetSearchResDto, CatchmentPharmacy, LinkedTargetSearchParam>
    {
        public ISecurityService SecurityService { get; set; }

        public RelationTypesProvider RelationTypesProvider { get; set; }
        
        public LinkedTargetProvider()
        {   
        }

        /// <summary>
        /// PersonId takes precedence, so InstitutionId is ignored whenever PersonId is set. When
        /// neither is set, no query runs, the context is left untouched and null is returned.
        /// </summary>
        public override List<CatchmentPharmacy> LoadData(LinkedTargetSearchParam param, LinkedTargetContext ctx)
        {
            List<CatchmentPharmacy> catchmentPharmacies = null;

            if (param.PersonId.HasValue)
            {
                Guid id = param.PersonId.Value;
                ctx.SourceEntity = RelatedEntityType.Person;
                ctx.SourceEntityId = id;

                // A person can sit on either side of a link, so two queries are made: the first
                // argument matches the owning person, the third the cooperative person. Both use
                // ValidDate and TypeKey, and their results are concatenated in that order.
                catchmentPharmacies = CatchmentPharmacyDao
                    .CatchmentPharmaciesList(id, null, null, null, null, null, param.ValidDate, param.TypeKey).ToList();
                
                var personCatchmentPharmacies =
                    CatchmentPharmacyDao
                        .CatchmentPharmaciesList(null, null, id, null, null, null, param.ValidDate, param.TypeKey).ToList();


                catchmentPharmacies.AddRange(personCatchmentPharmacies);

            }
            else if (param.InstitutionId.HasValue)
            {
                Guid id = param.InstitutionId.Value;
                ctx.SourceEntity = RelatedEntityType.Institution;
                ctx.SourceEntityId = id;
                
                // Same pattern for institutions: the second argument matches the owning
                // institution and the fourth the cooperative institution.
                catchmentPharmacies = CatchmentPharmacyDao
                    .CatchmentPharmaciesList(null, id, null, null, null, null, param.ValidDate, param.TypeKey).ToList();

                var instituionCatchmentPharmacies =
                    CatchmentPharmacyDao
                        .CatchmentPharmaciesList(null, null, null, id, null, null, param.ValidDate, param.TypeKey).ToList();

                catchmentPharmacies.AddRange(instituionCatchmentPharmacies);
            }

            return catchmentPharmacies;
        }

        public override List<LinkedTargetSearchResDto> ProcessData(List<CatchmentPharmacy> o, LinkedTargetContext ctx)
        {
            // CreateDto returns null for links it cannot place relative to the source, and those
            // are dropped here, so the result can be shorter than the input.
            var resList = o
                .Select(x => CreateDto(x, ctx)).Where(x => x != null).ToList();
         
            return resList;
        }

        public override void Save(LinkedTargetSearchResDto o, LinkedTargetSearchParam param)
        {
            throw new NotSupportedException();
        }

        public void Delete(Guid linkid)
        {
            CatchmentPharmacyDao.Delete(linkid);
        }

        /// <summary>
        /// Shows the far end of a link relative to ctx. Person-to-institution links have no
        /// direction; same-kind links are Direct when the source owns the link and Reversed when
        /// it is the cooperative side, but only for directional types.
        /// </summary>
        protected LinkedTargetSearchResDto CreateDto(CatchmentPharmacy cp, LinkedTargetContext ctx)
        {
            LinkedTargetSearchResDto dto = null;
            // A type id that has no configured detail gives a null detail, so isDirectional is
            // false and every matched link gets RelationDirection.None.
            var relTypeDetail = RelationTypesProvider.Settings.RelationTypes.FirstOrDefault(x => x.RelationType.Id == cp.Type.Id);
            var isDirectional = relTypeDetail?.IsDirectional ?? false;
            // Neither cooperative side is set, so this is a person-to-institution link and the far
            // end is whichever kind the source is not. Example: the source is a person and the
            // link has Institution set, so the DTO describes that institution with no direction.
            if (cp.CooperativePerson == null && cp.CooperativeInstitution == null)
            {
                if (ctx.SourceEntity == RelatedEntityType.Person && cp.Institution != null)
                {
                    dto = cp.CreateInstitutionExt(cp.Institution);
                    dto.RelationDirection = RelationDirection.None;
                }
                else if (ctx.SourceEntity == RelatedEntityType.Institution && cp.Person != null)
                {
                    dto = cp.CreatePersonExt(cp.Person);
                    dto.RelationDirection = RelationDirection.None;
                }
            }
            else if (cp.Person == null && cp.CooperativePerson == null)
            {
                // Institution-to-institution link. When the source is the cooperative side, the
                // far end is the owning Institution and the link points at the source, hence
                // Reversed.
                if (cp.Institution != null && cp.CooperativeInstitution != null && ctx.SourceEntityId == cp.CooperativeInstitution.Id) // Cooperative institution
                {
                    dto = cp.CreateInstitutionExt(cp.Institution);
                    dto.RelationDirection =
                     isDirectional ? RelationDirection.Reversed : RelationDirection.None;
                }
                else if (cp.CooperativeInstitution != null && cp.Institution != null && ctx.SourceEntityId == cp.Institution.Id)  // Institution
                {
                    // The source owns the link, so the far end is the cooperative institution and
                    // the direction is Direct.
                    dto = cp.CreateInstitutionExt(cp.CooperativeInstitution);
                    dto.RelationDirection =
                       isDirectional? RelationDirection.Direct: RelationDirection.None;
                }
            }
            else if (cp.Institution == null && cp.CooperativeInstitution == null)
            {
                // Person-to-person links mirror the institution case. Example: source A, link
                // Person=B, CooperativePerson=A and a directional type give a DTO for B marked
                // Reversed.
                if (cp.Person != null && cp.CooperativePerson != null && ctx.SourceEntityId == cp.CooperativePerson.Id) // Cooperative person
                {
                    dto = cp.CreatePersonExt(cp.Person);
                    dto.RelationDirection =
                          isDirectional ? RelationDirection.Reversed : RelationDirection.None;
                }
                else if (cp.CooperativePerson != null && cp.Person != null && ctx.SourceEntityId == cp.Person.Id) // Person
                {
                    dto = cp.CreatePersonExt(cp.CooperativePerson);
                    dto.RelationDirection =
                         isDirectional ? RelationDirection.Direct : RelationDirection.None;
                }
            }

            // When no branch above matched, dto is still null and no entry is produced.
            if (dto == null)
            {
                return null;
            }

            // For non-directional types RelationDirectionName is not set here.
            if (isDirectional)
            {
                // Any direction other than Direct takes the reversed label.
                dto.RelationDirectionName = dto.RelationDirection == RelationDirection.Direct
                    ? relTypeDetail?.DirectRelationDirectionName
                    : relTypeDetail?.ReversedRelationDirectionName;
            }

            // The DTO records the user attached to the link, not the source entity.
            dto.UserId = cp.User.Id;
            return dto;
        }
    }
}
