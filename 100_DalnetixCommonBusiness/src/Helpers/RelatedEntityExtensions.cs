/*
 * Builds LinkedTargetSearchResDto rows for a CatchmentPharmacy link, one variant for a linked
 * institution and one for a linked person. Both copy the relation key and name and the link's Id
 * from cp, keep the target's own id in a separate field, and set DisplayedCustomerType so the two
 * kinds can be told apart.
 */
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Business.Helpers
{
    public static class RelatedEntityExtensions
    {
        /// <summary>
        /// Name, print and sort names, type and target-group flag come from the institution DTO,
        /// and Address from the DTO built for inst.Address.
        /// </summary>
        public static LinkedTargetSearchResDto CreateInstitutionExt(this CatchmentPharmacy cp, Institution inst)
        {
            LinkedTargetSearchResDto lt = new LinkedTargetSearchResDto();
            InstitutionDto idto = inst.CreateDto();
            idto.Address = inst.Address.CreateDto();
            lt.Address = idto.Address.PrintName;
            lt.InstitutionName = idto.Name;
            lt.IsInTG = idto.IsFromTargetGroup;
            lt.PrintName = idto.PrintName;
            lt.SortName = idto.SortName;
            lt.Type = idto.InstitutionTypeName;
            lt.RelationType = cp.Type.Key;
            lt.RelationTypeName = cp.Type.Name;
            lt.Id = cp.Id;
            lt.InstitutionId = inst.Id;
            lt.DisplayedCustomerType = RelatedEntityType.Institution;
            return lt;
        }
        public static LinkedTargetSearchResDto CreatePersonExt(this CatchmentPharmacy cp, Person pers)
        {
            LinkedTargetSearchResDto lt = new LinkedTargetSearchResDto();
            PersonSimpleDto pdto = pers.CreateDto();
            InstitutionDto idto = null;
            // A person without workplaces flagged Active leaves the address, institution,
            // specialization and position fields unset.
            if (pers.Workplaces.Any(x => x.Flag == Core.Domain.ObjectState.Active))
            {
                // Takes the highest Primary value among workplaces flagged Active.
                var prim = pers.Workplaces.Where(x => x.Flag == Core.Domain.ObjectState.Active).Max(x => x.Primary);
                // Picks the first workplace flagged Active whose Primary equals that maximum.
                var wp = pers.Workplaces.First(x => x.Flag == Core.Domain.ObjectState.Active && x.Primary == prim);
                // pdto is replaced by the workplace DTO, so PrintName, SortName and Type below
                // come from the chosen workplace when one is active and from the person otherwise;
                // two active workplaces tied on the highest Primary resolve to the first in
                // Workplaces order.
                pdto = wp.CreateDto();
                idto = wp.Institution.CreateDto();
                lt.Address = pdto.Address.PrintName;
                lt.InstitutionName = idto.Name;
                lt.InstitutionId = idto.Id;
                lt.Specialization = wp.Spec1 == null ? null : wp.Spec1.Name;
                lt.Position = wp.Position == null ? null : wp.Position.Name;
            }
            lt.PrintName = pdto.PrintName;
            lt.SortName = pdto.SortName;
            lt.Type = pdto.PersonTypeName;
            lt.RelationType = cp.Type.Key;
            lt.RelationTypeName = cp.Type.Name;
            lt.Id = cp.Id;
            lt.PersonId = pers.Id;
            lt.DisplayedCustomerType = RelatedEntityType.Person;
            return lt;
        }
    }
}
