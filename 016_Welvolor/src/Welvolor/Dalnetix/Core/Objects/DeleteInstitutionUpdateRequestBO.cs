/*
 * Update request that represents deleting an institution. Initialisation records the source
 * institution as the original and builds an updated institution that carries only the original's
 * identifiers.
 */
using System;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Core.Objects
{
    public class DeleteInstitutionUpdateRequestBO : InstitutionUpdateRequestBO
    {
        public DeleteInstitutionUpdateRequestBO()
        {
        }

        public DeleteInstitutionUpdateRequestBO(UpdateRequestVO vo)
            : base(vo)
        {
        }

        public override void InitializeUpdateRequest(IBusinessObject pSourceBO)
        {
            Values.Type = TelsaVio.Core.Objects.StaticLists.UpdateRequestTypeSL.GetInstitutionUpdateRequest();
            // Throws InvalidCastException when the source is not an InstitutionBO.
            InstitutionBO sourceInstitutionBO = (InstitutionBO)pSourceBO;

            _originalBO = sourceInstitutionBO;
            VerifyObjectInstances(ref _originalBO, true);
            _updatedBO = null;
            // The lines below dereference _updatedBO, so this call is relied on to supply an
            // instance after it was set to null.
            VerifyObjectInstances(ref _updatedBO, true);

            // Copies only the institution, address and unit ids, so the request points at the same
            // records as the original.
            _updatedBO.Values.Id = _originalBO.Values.Id;
            _updatedBO.Values.Address.Id = _originalBO.Values.Address.Id;
            _updatedBO.InstitutionUnit.Values.Id = _originalBO.InstitutionUnit.Values.Id;
        }

        public override string getReferencedObjectDisplayName()
        {
            return _originalBO.ValuesVO.DisplayName;
        }
    }
}
