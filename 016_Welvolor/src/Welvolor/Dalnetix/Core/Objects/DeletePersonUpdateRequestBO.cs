/*
 * Update request that represents deleting a person. Initialisation keeps the source person as the
 * original and builds an updated person holding only the original's person and workplace
 * identifiers.
 */
using System;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Core.Objects
{
    public class DeletePersonUpdateRequestBO : PersonUpdateRequestBO
    {
        public DeletePersonUpdateRequestBO()
        {
        }

        public DeletePersonUpdateRequestBO(UpdateRequestVO vo)
            : base(vo)
        {
        }

        public override void InitializeUpdateRequest(IBusinessObject pSourceBO)
        {
            Values.Type = TelsaVio.Core.Objects.StaticLists.UpdateRequestTypeSL.GetPersonUpdateRequest();
            // Throws InvalidCastException when the source is not a PersonBO.
            PersonBO sourcePersonBO = (PersonBO)pSourceBO;

            _originalBO = sourcePersonBO;
            VerifyObjectInstances(ref _originalBO, true);
            _updatedBO = null;
            // The lines below dereference _updatedBO and its Workplace, so this call is relied on
            // to supply them after _updatedBO was set to null.
            VerifyObjectInstances(ref _updatedBO, true);

            // Copies the person id and the workplace's own, address, institution and unit ids; no
            // other fields are taken from the original.
            _updatedBO.Values.Id = _originalBO.Values.Id;
            _updatedBO.Workplace.Values.Id = _originalBO.Workplace.Values.Id;
            _updatedBO.Workplace.Values.Address.Id = _originalBO.Workplace.Values.Address.Id;
            _updatedBO.Workplace.Values.Institution.Id = _originalBO.Workplace.Values.Institution.Id;
            _updatedBO.Workplace.Values.InstitutionUnit.Id = _originalBO.Workplace.Values.InstitutionUnit.Id;
        }

        /// <summary>
        /// Reads the name from the original, since only identifiers were copied into the updated
        /// object.
        /// </summary>
        public override string getReferencedObjectDisplayName()
        {
            return _originalBO.ValuesVO.DisplayName;
        }
    }
}
