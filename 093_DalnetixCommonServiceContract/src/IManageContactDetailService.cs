using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract;

/// <summary>
///     Slouží k provádění operací nad osobami a institucemi
/// </summary>
public interface IManageContactDetailService
{
    /// <summary>
    /// Every filter is optional; combine person, institution and address ids to narrow the list.
    /// </summary>
    IList<PersonSimpleDto> List(Guid? personId = null, Guid? institutionId = null,Guid? addressId=null);


    /// <summary>
    /// Uloží opening hours
    /// </summary>
    IList<ContactHoursDto> SaveContactHours(List<ContactHoursDto> chdto, Guid wksid);

    InstitutionDto Save(InstitutionDto dto);


    /// <summary>
    /// saveWpl defaults to true, so saving a person also saves its workplace link unless the caller
    /// opts out.
    /// </summary>
    PersonSimpleDto Save(PersonSimpleDto dto, bool saveWpl = true);

    PersonSimpleDto SavePersonAndInstitution(PersonSimpleDto dto);

    IList<LinkedTargetSearchResDto> SearchLinkedTargets(LinkedTargetSearchParam p);
    /// <summary>
    /// Person and institution ids appear in pairs for the target and the cooperative side; validate
    /// is off by default.
    /// </summary>
    OperationResultDto LinkCatchment(Guid? personId,Guid? institutionId,Guid? cooperativePersonId,Guid? cooperativeInstitutionId,Guid? userId,Guid? productGroupId,string relationTypeKey,bool validate=false);

    OperationResultDto DeleteLinked(Guid id);

    /// <summary>
    /// Saves person address
    /// </summary>
    OperationResultDto<AddressDto> SaveAddressForPerson(PersonSimpleDto person, bool isPrimary = true);

    /// <summary>
    ///     Smaze vazbu mezi osobou a instituci
    /// </summary>
    void DeleteWorkplaces(Guid personId, Guid institutionId);

    /// <summary>
    ///     Vraci seznam vazeb mezi osobou a instituci
    /// </summary>
    IList<Guid> GetWorkplaces(Guid personId, Guid institutuinId);

    /// <summary>
    ///     update and create new if not yet existing and return one record only (UK user only)
    /// </summary>
    DFItemValueWithPeriodTypeDto GetActiveTg(Guid? userid);


    /// <summary>
    /// Returns the saved AddressDto, which callers should use in place of the input object.
    /// </summary>
    AddressDto SaveContactInfo(AddressDto address);

    AddressDto ChangeDistrict(AddressDto address);
    void DeactivateAddress(Guid addressId, Guid? institutionId);
    void DeactivatePerson(Guid personId);
    /// <summary>
    /// Saves manually changed geocoordinates for one address. This koords is later used for locating RadialPlan markers
    /// </summary>
    AddressDto SaveAddressLocation(Guid addressId, double longitude, double latitude,
        ManualLocationResolveStatus status = ManualLocationResolveStatus.Resolved);

    /// <summary>
    /// Returns null when no coordinates can be provided; both identifiers are optional.
    /// </summary>
    GeoCoordinatesDto? GetUserHomeAddress(Guid? userid, Guid? carid);

    /// <summary>
    /// Deletes all mail addresses (incl. primary) of specified person
    /// Only away for contract
    /// </summary>
    void DeleteMailAddresses(Guid personId);

    string GetParentGeounitName(Guid geounitId);

    /// <summary>
    /// files is nullable, so implementations must handle a null attachment.
    /// </summary>
    OperationResultDto UpdateAttachment(Guid target, AttachmentDto? files);
}

/// <summary>
/// Status of manual geolocation
/// </summary>
public enum ManualLocationResolveStatus : byte
{
    /// <summary>
    /// Stored as a byte; the numeric values are fixed, so new members must take unused numbers
    /// rather than renumber these.
    /// </summary>
    NeedsToBeResolvedManually=0,
    Resolved=1,
    AddressChanged=2,
    ResolvedUsingMapyCzApi=3,
    ResolvedByGoogleLocationTypeRANGE_INTERPOLATED=4,
    ResolvedByGoogleLocationTypeGEOMETRIC_CENTER=5,
    ResolvedByGoogleLocationTypeAPPROXIMATE=6,
    Skip=7,
    Nothing=8,
    Failed=9,
    NotFound=10,
}
