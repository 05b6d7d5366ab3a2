/*
 * Contract for finding persons and users. It covers paged search by filter, lists by person or
 * workplace ids, contact detail and single-person lookups, and persons attached to an institution.
 * It also finds users by parish, person types or profile values, and links or unlinks patients to
 * a target.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract;

public interface IPersonSearchService
{
    PagedDataDto<PersonSimpleDto> Search(PersonSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si,
        bool onlyusers = true);

    IList<PersonSimpleDto> List(IEnumerable<Guid>? personIds = null);

    IList<PersonSimpleDto> ListByWorkplaceIds(IEnumerable<Guid> workplaceIds);

    /// <summary>
    /// Only throwifnotfound and loadActiveOnly default to true; every other flag defaults to false.
    /// </summary>
    IList<ContactInformationDto> GetContactDetail(Guid? id, Guid? wksid = null, bool loadcustomprofile = false,
        bool primaryonly = false, bool throwifnotfound = true, bool loadInstitutionAddress=false,bool loadActiveOnly=true,bool loadUnits=false, bool evaluateOwnership=false);

    PersonSimpleDto GetPersonDetail(Guid id);

    /// <summary>
    ///     Returns dokotore mapping to specified institutio
    /// </summary>
    /// <param name="instid">institution identifier</param>
    /// <param name="instunitid">Optional institution unit identifier - can be null</param>
    /// <param name="typeid">Optional person type identifier type. If null than PT_DR_DOKTOR is used as a default value</param>
    IList<PersonSimpleDto> FindPersonForInstituion(Guid instid, Guid? instunitid = null, Guid? typeid = null,Guid? positionid=null);

    PagedDataDto<PersonSimpleDto> SearchCoupled(Guid institutionid, PagingInfoDto pageinfo, SortingInfoDto sorting);
    /// <summary>
    /// All filters are optional; loadProfiles defaults to true, and paging and sorting default to
    /// null.
    /// </summary>
    PagedDataDto<UserWithDetailDto> GetUsersByParameters(
        Guid? userId = null, Guid? parishId = null, bool loadProfiles = true, Guid? addressTypeId = null,
        string? search = null, List<string>? personTypeKeys = null, PagingInfoDto paging = null,
        SortingInfoDto sorting = null,DateTime? birthDate=null);

    PersonSimpleDto GetPersonDetailByUserId(Guid userId);

    /// <summary>
    /// Unlike GetUsersByParameters, every argument here is required, though several accept null.
    /// </summary>
    PagedDataDto<UserWithDetailDto> GetUsersWithActingPlaces(string search, Guid? parishId,
        List<string>? personTypeKeys, string profileKey, List<string>? profileValue, PagingInfoDto paging);

    List<CooperativePersonDto> FindLinkedPatients(Guid targetid);
    OperationResultDto LinkPatient(Guid targetid, Guid patientid);
    /// <summary>
    /// Unlinking takes the link's own id, not the target and patient pair that LinkPatient uses.
    /// </summary>
    OperationResultDto UnlinkPatient(Guid linkid);
}
