using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.UpdateRequest.Service.Contract.Dto;

namespace Dalnetix.UpdateRequest.Service.Contract;

public interface IManageUpdateRequestService
{
    /// <summary>
    /// Filtering, paging and sorting are separate arguments, so one page is returned, not the full
    /// set.
    /// </summary>
    PagedDataDto<UpdateRequestDto> FilteredList(UpdateRequestSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si);

    UpdateRequestDto SearchUpdateRequest(Guid id);

    /// <summary>
    /// Returns the stored request, which may carry values set on save, such as the id.
    /// </summary>
    UpdateRequestDto SubmitUpdateRequest(UpdateRequestDto uprdto);

    /// <summary>
    /// vraci null pokud dotaze nevyhovuje a zadost byla odmitnuta
    /// pokud zadost je zpracovere jsou v ni vraceny uzivatel-password
    /// </summary>
    UpdateRequestDto AutoProcess(UpdateRequestDto dto);

    /// <summary>
    /// Used when LoadCitiesFromTable is set; streets are then looked up by the id of the chosen
    /// city.
    /// </summary>
    IList<CityDto> SearchCities(Guid orgUnitId);

    IList<StreetDto> SearchStreets(Guid cityId);

    /// <summary>
    /// Odeslani obvestnych notifikacnich emailu o zmene instituce
    /// </summary>
    void NotifyInstitutionChanged(Guid institutionId, string oldIco, string oldIban, bool notifyEmail, bool notifyOracle);
}
