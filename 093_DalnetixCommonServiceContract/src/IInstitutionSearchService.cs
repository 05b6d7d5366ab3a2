/*
 * Lookup contract for institutions. It offers paged searches by filter that return simple or full
 * DTOs, and single lookups by Guid, by integer vdl or by identifier strings. It also lists
 * institutions related to a person or another institution, and has helpers that assign a vdl or
 * fill placeholders in text.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using System.Data.Common;

namespace Dalnetix.Common.Service.Contract;

public interface IInstitutionSearchService
{
    /// <summary>
    /// onlyusers is true unless a caller passes false; both paged searches take the same filter,
    /// paging and sorting inputs.
    /// </summary>
    PagedDataDto<InstitutionSimpleDto> Search(InstitutionSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si, bool onlyusers = true);
    PagedDataDto<InstitutionDto> SearchFullInstitutions(InstitutionSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si, bool onlyusers = true);
    
    /// <summary>
    /// This Search overload takes a single id and returns one InstitutionDto rather than a page.
    /// </summary>
    InstitutionDto Search(Guid instId);
    InstitutionDto Find(int vdl);

    /// <summary>
    /// Every filter is optional and defaults to null.
    /// </summary>
    List<InstitutionDto> List(IEnumerable<Guid>? institutionIds = null, Guid? geoUnitId=null, Guid? addressId=null);

    IList<ContactInformationDto> GetInstitutionDetail(Guid? id, Guid? wksid = null, bool loadunits = false,
        bool loadcustomprofile = false, bool evaluateOwnership=false);

    PagedDataDto<InstitutionDto> SearchCoupled(Guid personid, PagingInfoDto pi, SortingInfoDto si);

    IList<InstitutionDto> CatchmentPharmaciesList(Guid personId);

    IList<InstitutionDto> GetChainProvider(Guid institutionId);
    List<InstitutionDto> GetInstitutions(string ico);

    /// <summary>
    /// najde uzivatele, ktery ma dans na okrsku
    /// </summary>
    Guid? FindRepUserIdByDistrict(InstitutionSimpleDto institution);

    int AssignVdl(Guid institutionId);
    Dictionary<Guid,  string> GetInstitutionIdWithProfileValue(Guid ProfileId, Guid ProfileFilterId, string ProfileFilterValue);
    List<InstitutionSimpleDto> ListAllVdl();
    Guid FindByIdno(string idno1);
    string TranslateInstitutionPlaceholders(InstitutionDto inst, string str);
    /// <summary>
    /// Get Links
    /// </summary>
    IList<LinkDto> GetLinks();
    
}
