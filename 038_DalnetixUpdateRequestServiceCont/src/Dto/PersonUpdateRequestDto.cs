/*
 * Person update request pairing the original and updated person and institution; all four
 * properties hide the base class's same-named ones, the institution pair with InstitutionDto
 * instead of InstitutionCompleteDto.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.UpdateRequest.Service.Contract.Dto
{
    public class PersonUpdateRequestDto : UpdateRequestDto
    {
        public PersonCompleteDto OriginalPerson { get; set; }

        public PersonCompleteDto UpdatedPerson { get; set; }

        public InstitutionDto OriginalInstitution { get; set; }

        public InstitutionDto UpdatedInstitution { get; set; }
    }
}
