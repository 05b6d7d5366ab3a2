/*
 * Converts Institution and InstitutionUnit domain objects into institution DTOs, then reshapes
 * those DTOs into complete and contact-information forms. The generic CreateDto<T> fills the
 * fields that every institution DTO shares, and CreateSimpleDto and CreateDto(Institution) both
 * build on it. Units are mapped separately with IsUnit set to true. CreateContactInfo wraps an
 * institution DTO, and CreateInstitutionCompleteDto unwraps it again together with any attached
 * unit.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dto.Helper;

public static class InstitutionExt
{
    public static IList<InstitutionDto> CreateUnitsListDto(this Institution obj)
    {
        List<InstitutionDto> outDto = new List<InstitutionDto>();
        // Each element of IntsUntis is mapped in order through the CreateDto overload that fits
        // its type, so an empty collection gives an empty list rather than null.
        foreach (var item in obj.IntsUntis) outDto.Add(CreateDto(item));
        return outDto;
    }

    public static InstitutionDto CreateDto(this Institution obj)
    {
        // The generic overload already sets Id, the identifiers, print name, Vdl and IsUnit false,
        // so only Name, CompType and IBAN are new here.
        InstitutionDto outDto = CreateDto<InstitutionDto>(obj);
        outDto.SortName = obj.SortName;
        outDto.CompType = obj.CompType;
        outDto.Ico = obj.Ico;
        outDto.Dic = obj.Dic;
        outDto.IBAN = obj.IBAN;
        outDto.Name = obj.Name;
        return outDto;
    }

    public static InstitutionCompleteDto ConvertToCompleteDto(this InstitutionDto dto)
    {
        InstitutionCompleteDto outDto = new InstitutionCompleteDto();
        
        outDto.Id = dto.Id;
        // Address goes through AddressExt.Clone, while every other field here is assigned as is.
        outDto.Address = AddressExt.Clone(dto.Address);
        outDto.Idno1 = dto.Idno1;
        outDto.Idno2 = dto.Idno2;
        outDto.Idno3 = dto.Idno3;
        outDto.PrintName = dto.PrintName;
        outDto.SortName = dto.SortName;
        outDto.InstitutionType = dto.InstitutionType;
        outDto.InstitutionTypeId = dto.InstitutionTypeId;
        outDto.Ico = dto.Ico;
        outDto.Dic = dto.Dic;
        outDto.IBAN = dto.IBAN;
        outDto.Name = dto.Name;
        outDto.Vdl = dto.Vdl;
        return outDto;
    }

    public static T CreateDto<T>(this Institution obj) where T : InstitutionSimpleDto, new()
    {
        // The new() constraint lets this one body build InstitutionSimpleDto or any subtype, which
        // callers then extend.
        T outDto = new T();

        outDto.Id = obj.Id;
        outDto.Idno1 = obj.Idno1;
        outDto.Idno2 = obj.Idno2;
        outDto.Idno3 = obj.Idno3;
        outDto.PrintName = obj.PrintName;
        outDto.SortName = obj.SortName;
        outDto.IsUnit = false;
        // A missing type yields Guid.Empty, so an institution without a type still converts.
        outDto.InstitutionTypeId = obj.InstitutionType == null ? Guid.Empty : obj.InstitutionType.Id;
        outDto.Vdl = obj.Vdl;
        outDto.Ico = obj.Ico;
        outDto.Dic = obj.Dic;

        return outDto;
    }

    public static InstitutionSimpleDto CreateSimpleDto(this Institution obj)
    {
        return CreateDto<InstitutionSimpleDto>(obj);
    }

    public static InstitutionDto CreateDto(this InstitutionUnit obj)
    {
        InstitutionDto outDto = new InstitutionDto();

        outDto.Id = obj.Id;
        outDto.Idno1 = obj.Idno1;
        outDto.Idno2 = obj.Idno2;
        outDto.Idno3 = obj.Idno3;
        outDto.Name = obj.Name;
        outDto.InstitutionTypeId = obj.InstitutionUnitType.Id;
        outDto.Address = obj.Address == null ? null : obj.Address.CreateDto();
        // Both institutions and units produce InstitutionDto, so IsUnit is what tells them apart
        // in one list.
        outDto.IsUnit = true;
        return outDto;
    }

    /// <summary>
    /// Function for converting ecas institution into ecal contact information dto
    /// </summary>
    public static ContactInformationDto CreateContactInfo(this InstitutionDto obj)
    {
        ContactInformationDto outDto = new ContactInformationDto();
        // The institution DTO is stored by reference, so later edits to it show through the
        // contact information, which also takes the institution's Id.
        outDto.Institution = obj;
        outDto.Institution.Address = obj.Address;
        outDto.Id = obj.Id;
        return outDto;
    }

    public static InstitutionCompleteDto CreateInstitutionCompleteDto(this ContactInformationDto obj)
    {
        // Only the type Id is carried into the new DramerexTypeDto, and Address is shared by reference.
        InstitutionCompleteDto outDto = new InstitutionCompleteDto
        {
            Id = obj.Institution.Id,
            Name = obj.Institution.Name,
            PrintName = obj.Institution.PrintName,
            InstitutionType = new DramerexTypeDto { Id = obj.Institution.InstitutionTypeId },
            Idno1 = obj.Institution.Idno1,
            Idno2 = obj.Institution.Idno2,
            Idno3 = obj.Institution.Idno3,
            Ico = obj.Institution.Ico,
            IBAN = obj.Institution.IBAN,
            Address = obj.Institution.Address,
            InstitutionUnits = new List<InstitutionDto>()
        };
        // The units list always exists but holds at most one entry, and it stays empty when the
        // contact has no unit.
        if (obj.InstitutionUnit != null)
            outDto.InstitutionUnits.Add(obj.InstitutionUnit);

        return outDto;
    }
}
