/*
 * Extends WorkplaceDto with a position and up to three specializations, Spec1 to Spec3. It adds
 * the institution id and name, the institution and an institution unit as objects, an address, and
 * the codes Ico, Iban and Dic.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class WorkplaceCompleteDto : WorkplaceDto
    {
        public virtual DramerexTypeDto Position { get; set; }

        public virtual Guid InstitutionId { get; set; }
        public virtual string InstitutionName { get; set; }

        public virtual DramerexTypeDto Spec1 { get; set; }
        public virtual DramerexTypeDto Spec2 { get; set; }
        public virtual DramerexTypeDto Spec3 { get; set; }

        public virtual AddressDto Address { get; set; }

        public virtual InstitutionDto Institution { get; set; }

        public virtual string Ico { get; set; }
        public virtual string Iban { get; set; }
        public virtual string Dic { get; set; }

        public virtual InstitutionDto InstitutionUnit { get; set; }
    }
}
