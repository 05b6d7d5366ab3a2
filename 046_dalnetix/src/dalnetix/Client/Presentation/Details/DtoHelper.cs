/*
 * Extension helpers that turn the client's address, person and institution objects into
 * service-contract DTOs. The person mapping builds the workplace address through the address
 * mapping, and the institution mapping does the same for its own address. Address and person
 * records still flagged IsNew are sent with Guid.Empty as their Id. The generic person overload
 * fills a caller-supplied PersonSimpleDto or a derived type, so subtypes can reuse the same
 * mapping.
 */
using Dalnetix.Core;
using TelsaVio.Core.Values;
using System;
using System.Linq;

namespace dalnetix.Client.Presentation.Details;

public static class DtoHelper
{
    public static Dalnetix.Common.Service.Contract.Dto.AddressDto CreateDto(this AddressVO vo)
    {
        // Id becomes Guid.Empty while the address is IsNew, and a null Country gives a null
        // CountryId.
        var result = new Dalnetix.Common.Service.Contract.Dto.AddressDto
        {
            Id = vo.IsNew ? Guid.Empty : vo.Id,
            Line1 = vo.AddressLine1,
            City = vo.City,
            EmailWork = vo.EmailWork,
            PhoneCell = vo.PhoneCell,
            PhoneWork1 = vo.PhoneWork1,
            PhoneHome = vo.PhoneHome,
            Zip = vo.Zip,
            CountryId = vo.Country?.Id,
            EmailHome = vo.EmailHome,
            FaxWork = vo.FaxWork,
            Idno1 = vo.IdNo1,
            Idno2 = vo.IdNo2,
            Idno3 = vo.IdNo3,
            PhoneWork2 = vo.PhoneWork2,
            PhoneWork3 = vo.PhoneWork3,
            Parish = vo.Parish,
            Line2 = vo.AddressLine2,
            Line3 = vo.AddressLine3,
            GeoUnit =
                vo.GeoUnit == null
                    ? null
                    : new Dalnetix.Common.Service.Contract.Dto.GeoUnitDto
                    {
                        Id = vo.GeoUnit.Id,
                        Name = vo.GeoUnit.GeoUnitName,
                        Idno1 = vo.GeoUnit.IdNo1,
                        Idno2 = vo.GeoUnit.IdNo2,
                        Idno3 = vo.GeoUnit.IdNo3,
                        Sorder = vo.GeoUnit.Sorder
                    }
        };
        if (vo.GeoUnit != null)
        {
            result.GeoUnit = new Dalnetix.Common.Service.Contract.Dto.GeoUnitDto
            {
                Id = vo.GeoUnit.Id,
                Name = vo.GeoUnit.GeoUnitName
            };
        }

        return result;
    }

    public static Dalnetix.Common.Service.Contract.Dto.PersonSimpleDto CreateDto(this TelsaVio.Core.Objects.PersonBO bo) => CreateDto(bo, new Dalnetix.Common.Service.Contract.Dto.PersonSimpleDto());

    public static T CreateDto<T>(TelsaVio.Core.Objects.PersonBO bo, T dto) where T : Dalnetix.Common.Service.Contract.Dto.PersonSimpleDto
    {
        // Each title prefers the title VO's display name, falls back to the raw stored text and
        // ends as an empty string, so it is never null.
        dto.Title1 = bo.TitleBeforeVO?.DisplayName ?? bo.Values.TitleBefore ?? string.Empty;
        dto.Title2 = bo.TitleAfterVO?.DisplayName ?? bo.Values.TitleAfter ?? string.Empty;
        dto.FirstName = bo.Values.FirstName;
        dto.LastName = bo.Values.LastName;
        dto.BirthDate = bo.Values.BirthDate?.ToUtcDate();
        // Any gender value other than Male is sent as "F".
        dto.Gender = bo.Values.Gender == PersonVO.PersonGender.Male ? "M" : "F";
        dto.Id = bo.Values.IsNew ? Guid.Empty : bo.Values.Id;
        dto.PersonTypeId = bo.Values.Type.Id;
        dto.Ico = bo.Values.Ico;
        dto.BirthNumber = bo.Values.BirthNumber;
        // WorkplaceId is set only for an existing, non-new workplace. With no workplace the
        // null-conditional yields null, null == false is false, and the id stays null.
        dto.WorkplaceId = bo.Workplace?.Values.IsNew == false ? bo.Workplace!.Values.Id : null;
        dto.Position = bo.Workplace?.Values.Position == null ? null : new Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto(bo.Workplace.Values.Position.Id);
        // An institution DTO is always attached. Its Id is Guid.Empty when there is no workplace
        // institution or that institution is new, and a missing name or type falls back to an
        // empty string or Guid.Empty.
        dto.Institution = new Dalnetix.Common.Service.Contract.Dto.InstitutionDto
        {
            Id = bo.Workplace?.Values.Institution == null || bo.Workplace.Values.Institution.IsNew ? Guid.Empty : bo.Workplace.Values.Institution.Id,
            Name = bo.Workplace?.Values.Institution?.CompanyName ?? string.Empty,
            InstitutionTypeId = bo.Workplace?.Values.Institution?.Type?.Id ?? Guid.Empty,
        };
        // With no workplace or no workplace address, no address is sent.
        dto.Address = bo.Workplace?.Values.Address == null ? null : CreateDto(bo.Workplace.Values.Address);

        // A null source list leaves dto.Citizenship as it was, which matters when a prefilled dto
        // is passed in. Otherwise every entry needs a non-null GeoUnit, while Person may be null.
        if (bo.Values.Citizenship != null)
        {
            dto.Citizenship = [.. bo.Values.Citizenship.Select(x => new Dalnetix.Common.Service.Contract.Dto.CitizenshipDto
            {
                Id = x.Id,
                GeoUnitId = x.GeoUnit.Id,
                PersonId = x.Person?.Id,
            })];
        }

        return dto;
    }

    /// <summary>
    /// Unlike the address and person mappings, this one passes the Id through with no IsNew check.
    /// The name comes from DisplayName, and a null Address gives a null address DTO.
    /// </summary>
    public static Dalnetix.Common.Service.Contract.Dto.InstitutionDto CreateDto(this InstitutionVO vo)
    {
        return new Dalnetix.Common.Service.Contract.Dto.InstitutionDto
        {
            Id = vo.Id,
            Address = vo.Address?.CreateDto(),
            Name = vo.DisplayName,
            Idno1 = vo.IdNo1,
            Idno2 = vo.IdNo2,
            Ico = vo.Ico,
            IBAN = vo.IBAN,
            Dic = vo.Dic,
        };
    }
}
