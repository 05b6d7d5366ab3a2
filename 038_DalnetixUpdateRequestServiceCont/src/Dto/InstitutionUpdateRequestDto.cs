/*
 * Institution update request; its InstitutionDto properties hide the same-named
 * InstitutionCompleteDto properties of the base class.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.UpdateRequest.Service.Contract.Dto;

public class InstitutionUpdateRequestDto : UpdateRequestDto
{
    public InstitutionDto UpdatedInstitution { get; set; }

    public InstitutionDto OriginalInstitution { get; set; }
}
