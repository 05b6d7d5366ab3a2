/*
 * Serves person and user lookups built on workplace records: each method queries a DAO and maps
 * the workplace, person or user entities it gets back to DTOs, adding specializations,
 * institutions, addresses, contact hours or profile values as that method needs. Search first runs
 * PrepareParamsForSearch, which checks authentication and normalizes the filter, then passes the
 * prepared lists to WorkplaceDao.SearchPersonWithPaging. GetContactDetail and
 * ResolvePrimaryWorkplaceId use the current user's geo units to mark the primary workplace and to
 * evaluate ownership. Patient links are checked by the validation service and then stored, listed
 * or deleted through the linked patient provider.
 */
namespace Dalnetix.Common.Service;

using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Spring.Data.NHibernate.Support;
using Spring.Transaction.Interceptor;
using Common.Service.Contract.ET;
using Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Object = object;
using Spring.Util;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Validation.Service.Contract;
using Workplace = Dalnetix.Common.Domain.Workplace;
using PRIVONOR.Core;
using Dalnetix.Validation.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.ModuleSettings;
using Dalnetix.TerritoryManagement.Contract.Settings;
using Dalnetix.Common.Business.Settings;
using CatchmentPharmacy = Common.Domain.CatchmentPharmacy;

/// <summary>
///     Dalnetix common's person search service.
/// </summary>
public class PersonSearchService : IPersonSearchService
{
    /// <summary>
    /// Collaborators are assigned through public setters, and the methods dereference them without
    /// null checks, so each one used by a method must be set before that method is called.
    /// </summary>
    public ISecurityService SecurityService { get; set; }
    public IPersonDao PersonDao { get; set; }
    public IWorkplaceDao WorkplaceDao { get; set; }
    public IContactHourDao ContactHourDao { get; set; }
    public IUserDao UserDao { get; set; }
    /// <summary>
    /// Linked patient provider.
    /// </summary>
    /// <value>The linked patient provider.</value>
    public LinkedPatientProvider LinkedPatientProvider { get; set; }
    public IValidationService ValidationService { get; set; }
    public IUniversalProfilesService UPService { get; set; }

    public IMaintainDynamicValuesService DFService { get; set; }
    public BaseSearchSettingsProvider SearchSettingsProvider { get; set; }

    /// <summary>
    /// Read-only transaction. The filter is normalized first, and the paged DAO result is then
    /// projected to person DTOs while the DAO's total count is kept, so paging metadata reflects
    /// the whole match set rather than the current page.
    /// </summary>
    [Transaction(ReadOnly = true)]
    public virtual PagedDataDto<PersonSimpleDto> Search(PersonSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si, bool onlyusers = true)
    {
        PagedDataDto<Workplace> results;
        List<Guid> geo, types, specs;
        string collate;
        IList<DfValue> props;
        // Data comes back through the out parameters. The search filter itself is also changed in
        // place (null lists become empty and Guid.Empty is removed), so the caller sees those
        // edits.
        PrepareParamsForSearch(search, onlyusers, out results, out geo, out types, out specs, out collate, out props);

        results = WorkplaceDao.SearchPersonWithPaging(search.Name, geo, types, specs, pi, si,
             SecurityService.CurrentUser.Id, search.TgItemId, props, search.TargetGroupOnly, collate, true,
             search.Phone, search.BirthNumber, search.SearchTextInSpec, search.Ico, search.Gender, search.WithBirthNumberOnly,
             search.PrimaryOnly, institutionid: search.InstitutionId, personId: search.PersonId);

        // Each row is a workplace, so the person DTO takes the workplace's address, id, first
        // specialization and institution. A person with several workplaces can therefore appear
        // once per workplace.
        return new PagedDataDto<PersonSimpleDto>(results.CurrentData.Select(x =>
        {
            var person = x.Person.CreateDto();
            person.Address = x.Address.CreateDto();
            person.WorkplaceId = x.Id;
            person.Specialization = x.Spec1?.CreateDto();
            person.Institution = x.Institution?.CreateDto();
            return person;
        }).ToList(), results.TotalItems);
    }

    /// <summary>
    /// Each returned entity becomes one DTO, in DAO order. The custom profile is the first value
    /// stored for the configured profile id, or null when nothing is stored.
    /// </summary>
    [Transaction(ReadOnly = true)]
    public IList<PersonSimpleDto> List(IEnumerable<Guid> personIds = null)
    {
        var persons = WorkplaceDao.GetPersons(personIds);
        var list = new List<PersonSimpleDto>(persons.Count);
        foreach (var person in persons)
        {
            var dto = person.CreateDto();
            dto.Specialization = person.Spec1?.CreateDto();
            dto.Position = person.Position?.CreateDto();
            dto.Institution = person.Institution?.CreateDto();
            // If the settings object is not a SearchSettings, the profile id passed is null. The
            // lookup key is the id of each item returned by GetPersons.
            dto.CustomProfile = DFService.GetValue((this.SearchSettingsProvider.Settings as SearchSettings)?.CustomPersProfileId, person.Id).FirstOrDefault();
            list.Add(dto);
        }

        return list;
    }

    /// <summary>
    /// One DTO per workplace the DAO returns, built only by the entity's own CreateDto, with no
    /// specialization, institution or profile added.
    /// </summary>
    [Transaction(ReadOnly = true)]
    public IList<PersonSimpleDto> ListByWorkplaceIds(IEnumerable<Guid> workplaceIds)
    {
        var persons = WorkplaceDao.GetWorkplaces(workplaceIds);
        var list = new List<PersonSimpleDto>(persons.Count);
        foreach (var person in persons)
        {
            list.Add(person.CreateDto());
        }

        return list;
    }

    /// <summary>
    /// Throws if the filter is null or the caller is not authenticated. The data out value is
    /// always null here, because the caller fills it from the DAO.
    /// </summary>
    protected virtual void PrepareParamsForSearch(PersonSearchFilterDto search, bool onlyusers, out PagedDataDto<Workplace> data, out List<Guid> geo, out List<Guid> types, out List<Guid> specs, out string collate, out IList<DfValue> prf)
    {
        AssertUtils.ArgumentNotNull(search, "filter");
        SecurityService.ThrowIfNotAuthenticated();
        data = null;

        // A null list becomes an empty one. A non-null list has one Guid.Empty entry removed,
        // because Remove deletes only the first occurrence.
        if (search.GeoUnit == null)
        {
            search.GeoUnit = new List<Guid>();
        }
        else
        {
            search.GeoUnit.Remove(Guid.Empty);
        }

        if (search.Types == null)
        {
            search.Types = new List<Guid>();
        }
        else
        {
            search.Types.Remove(Guid.Empty);
        }

        if (search.Specializations == null)
        {
            search.Specializations = new List<Guid>();
        }
        else
        {
            search.Specializations.Remove(Guid.Empty);
        }

        // Copies are taken so that the defaults added below go into the DAO parameters only and
        // are not written back into the caller's filter.
        geo = new List<Guid>(search.GeoUnit);
        types = new List<Guid>(search.Types);
        specs = new List<Guid>(search.Specializations);
        // With onlyusers, an empty geo filter widens to all of the current user's geo units and an
        // empty type filter to every person type. Specializations are never defaulted, so an empty
        // specs list is passed as it is.
        if (onlyusers)
        {
            if (geo.Count == 0)
            {
                geo = UserGeoUnits.ET[SecurityService.CurrentUser.PersonId].Select(x => x.Id).ToList();
            }
            if (types.Count == 0)
            {
                types = PersonTypes.ET.Select(x => x.Id).ToList();
            }
        }

        // The collation comes from the system info table when that entry exists, otherwise it is
        // null.
        collate = SysInfoTable.SEARCH_COLLATE != null ? SysInfoTable.SEARCH_COLLATE.Value : null;
        prf = null;
        if (search.Profiles != null)
        {
            // Each profile criterion becomes a DfValue that carries only the item id and the
            // wanted value, enough to serve as a filter and not a full entity.
            prf = search.Profiles.Select(prfdto => new DfValue { DfItem = new DfItem { Id = prfdto.ItemId }, Value = prfdto.Value }).ToList();
        }
    }

    /// <summary>
    /// Ignores any caller filter: the geo units are always the current user's and the types are
    /// always all person types, limited to the given institution. Unlike Search, the mapping adds
    /// no institution.
    /// </summary>
    [Transaction]
    [Obsolete]
    public PagedDataDto<PersonSimpleDto> SearchCoupled(Guid institutionid, PagingInfoDto pi, SortingInfoDto si)
    {
        AssertUtils.ArgumentNotNull(pi, "paging");
        AssertUtils.ArgumentNotNull(si, "sorting");
        SecurityService.ThrowIfNotAuthenticated();

        var geo = UserGeoUnits.ET[SecurityService.CurrentUser.PersonId].Select(x => x.Id).ToList();
        var types = PersonTypes.ET.Select(x => x.Id).ToList();

        PagedDataDto<Workplace> rs = null;
        rs = WorkplaceDao.SearchPersonWithPaging("", geo, types, null, pi, si,
            SecurityService.CurrentUser.Id, null, null, false, null,
            true, null, null, true, null, "", false, true, institutionid: institutionid);

        return new PagedDataDto<PersonSimpleDto>(rs.CurrentData.Select(x =>
        {
            var person = x.Person.CreateDto();
            person.Address = x.Address.CreateDto();
            person.WorkplaceId = x.Id;
            person.Specialization = x.Spec1?.CreateDto();
            return person;
        }).ToList(), rs.TotalItems);
    }

    /// <summary>
    /// Throws when the caller is not authenticated. When throwifnotfound is false and nothing is
    /// found, the result is null, not an empty list.
    /// </summary>
    [Transaction(ReadOnly = true)]
    public virtual IList<ContactInformationDto> GetContactDetail(Guid? id,
        Guid? wksid,
        bool loadcustomprofile = false,
        bool primaryonly = false,
        bool throwifnotfound = true,
        bool loadInstitutionAddress = false,
        bool loadActiveOnly = true,
        bool loadUnits = false,
        bool evaluateOwnership = false)
    {
        SecurityService.ThrowIfNotAuthenticated();
        var workplaces = WorkplaceDao
            .PersonFindWithWorkplace(id, wksid, loadActiveOnly);
        if (throwifnotfound)
        {
            PRIVONORAssertUtils.ArgumentHasItems(workplaces, "workplace");
        }

        if (workplaces == null || workplaces.Count == 0)
        {
            return null;
        }

        // The primary marker is computed only when a person id is given. With only a workplace id,
        // IsPrimary keeps whatever CreateContactInfoDto set.
        Guid? primaryWorkplaceId = id.HasValue ? ResolvePrimaryWorkplaceId(workplaces) : null;

        if (primaryonly)
        {
            // With primaryonly, workplaces flagged Primary sort first. OrderByDescending is
            // stable, so among equal flags the first in DAO order is kept, and exactly one entry
            // remains.
            workplaces = workplaces.OrderByDescending(x => x.Primary).Take(1).ToList();
        }

        IList<ContactInformationDto> rtn = new List<ContactInformationDto>();
        foreach (Workplace w in workplaces)
        {
            var ct = w.CreateContactInfoDto();
            if (primaryWorkplaceId.HasValue)
            {
                ct.IsPrimary = w.Id == primaryWorkplaceId.Value;
            }
            ct.Person = w.Person.CreateDto();
            if (w.Position != null)
            {
                ct.Position = w.Position.CreateDto();
                ct.Person.Position = w.Position.CreateDto();
            }

            // Up to three specializations are collected in slot order, skipping empty slots, and
            // the person's own specialization is the first one present. For example, if only Spec2
            // and Spec3 are set, Spec2 becomes the person's specialization.
            ct.Specializations = new List<OrderedKeyNameWithExtIdDto>();
            if (w.Spec1 != null)
                ct.Specializations.Add(w.Spec1.CreateDto());
            if (w.Spec2 != null)
                ct.Specializations.Add(w.Spec2.CreateDto());
            if (w.Spec3 != null)
                ct.Specializations.Add(w.Spec3.CreateDto());

            if (ct.Specializations.Count > 0)
            {
                ct.Person.Specialization = ct.Specializations[0];
            }

            ct.Person.WorkplaceId = w.Id;
            ct.Person.Address = w.Address.CreateDto();
            ct.Institution = w.Institution.CreateDto();
            if (loadInstitutionAddress)
            {
                ct.Institution.Address = w.Institution.Address.CreateDto();
            }

            ct.InstitutionUnit = w.InstUnit.CreateDto();
            if (loadUnits)
            {
                ct.Institution.InstitutionUnits = w.Institution.IntsUntis.Select(x => x.CreateDto()).ToList();
            }
            var ch = ContactHourDao.FindByOwner(w.Id);
            // A contact hour is dropped when either its start or its end equals
            // ContactHour.Default, so only fully set hours are returned.
            ct.ContactHours = ch.Where(x => x.From != ContactHour.Default && x.To != ContactHour.Default).Select(x => x.CreateDto()).ToList();
            // An entry counts as active only when the workplace, the person and the address are
            // all active.
            ct.IsActive = w.Flag == ObjectState.Active &&
                             w.Person.Flag == ObjectState.Active &&
                             w.Address.IsActive;

            // Ownership further requires the person's address geo unit to be one of the current
            // user's geo units. It can only turn an active entry inactive, never the reverse.
            if (evaluateOwnership)
            {
                var hasGeo = UserGeoUnits.ET[SecurityService.CurrentUser.PersonId]
                    .Select(x => x.Id)
                    .Contains(ct.Person.Address.GeoUnit.Id);

                ct.IsActive &= hasGeo;
            }

            if (loadcustomprofile)
            {
                ct.Person.CustomProfile = DFService.GetValue((this.SearchSettingsProvider.Settings as SearchSettings)?.CustomPersProfileId, w.Person.Id).FirstOrDefault();
            }

            rtn.Add(ct);
        }

        return rtn;
    }

    /// <summary>
    /// Picks a single workplace id. Candidates are active workplaces with active addresses inside
    /// the user's geo units; if there are none, any active workplace with an active address; if
    /// still none, every workplace given. Among the candidates, Primary comes first and ties go to
    /// the lowest id.
    /// </summary>
    protected virtual Guid? ResolvePrimaryWorkplaceId(IList<Workplace> workplaces)
    {
        if (workplaces == null || workplaces.Count == 0)
        {
            return null;
        }

        var activeWorkplaces = workplaces
            .Where(x => x.Flag == ObjectState.Active && x.Address != null && x.Address.IsActive)
            .ToList();

        // With no current user or person id, the geo set is empty, so no workplace matches and the
        // fallback tiers apply.
        var userGeo = SecurityService.CurrentUser?.PersonId is { } personId
            ? new HashSet<Guid>(UserGeoUnits.ET[personId].Select(x => x.Id))
            : new HashSet<Guid>();

        var matchedGeoWorkplaces = activeWorkplaces
            .Where(x => x.Address.GeoUnit != null && userGeo.Contains(x.Address.GeoUnit.Id))
            .ToList();

        var candidates = matchedGeoWorkplaces.Count > 0 ? matchedGeoWorkplaces : activeWorkplaces.Count > 0 ? activeWorkplaces : workplaces.ToList();

        // SqlGuid compares ids the way SQL Server orders uniqueidentifier values, so for the same
        // set the tie-break is deterministic. For example, two non-primary active workplaces in
        // the user's geo resolve to the one with the lower SqlGuid.
        return candidates
            .OrderByDescending(x => x.Primary)
            .ThenBy(x => new SqlGuid(x.Id))
            .First()
            .Id;
    }

    [Transaction]
    public PersonSimpleDto GetPersonDetail(Guid id)
    {
        return PersonDao.Find(id).CreateDto();
    }

    [Transaction]
    public PersonSimpleDto GetPersonDetailByUserId(Guid userId)
    {
        // Returns null when the security service finds no user for the id. Otherwise the lookup
        // goes through the person id linked to that user.
        var user = SecurityService.GetUser(userId);
        if (user != null)
            return GetPersonDetail(user.PersonId);
        return null;
    }

    [Transaction]
    public IList<PersonSimpleDto> FindPersonForInstituion(Guid instid, Guid? instunitid = null, Guid? typeid = null, Guid? positionid = null)
    {
        var rtn = new List<PersonSimpleDto>();
        // Only active workplaces of the institution are returned. The position carries just its
        // id, and the specialization copies only id, key and name from the first slot.
        var wks = WorkplaceDao.InstitutionFindWithWorkplace(instid, instunitid, null, true, typeid, positionid);
        if (wks != null)
        {
            foreach (var w in wks)
            {
                if (w.Flag == ObjectState.Active)
                {
                    var dpr = w.Person.CreateDto();
                    if (w.Position != null)
                    {
                        dpr.Position = new DramerexTypeDto(w.Position.Id);
                    }
                    if (w.Spec1 != null)
                    {
                        dpr.Specialization = new OrderedKeyNameWithExtIdDto();
                        dpr.Specialization.Id = w.Spec1.Id;
                        dpr.Specialization.Key = w.Spec1.Key;
                        dpr.Specialization.Name = w.Spec1.Name;
                    }
                    dpr.Address = w.Address.CreateDto();
                    dpr.WorkplaceId = w.Id;
                    rtn.Add(dpr);
                }
            }
        }
        return rtn;
    }

    [Transaction]
    public PagedDataDto<UserWithDetailDto> GetUsersByParameters(
                                                            Guid? userId
                                                            , Guid? parishId
                                                            , bool loadProfiles = true
                                                            , Guid? addressTypeId = null
                                                            , string search = null
                                                            , List<string> personTypeKeys = null
                                                            , PagingInfoDto paging = null
                                                            , SortingInfoDto sorting = null
                                                            , DateTime? birthDate = null)
    {
        // Without paging, a single page from 0 to int.MaxValue is requested, so every match comes
        // back. Without sorting, users are ordered by login ascending.
        if (paging == null)
            paging = new PagingInfoDto(0, int.MaxValue);

        if (sorting == null)
            sorting = new SortingInfoDto("Login", SortDirection.Ascending);
        #region Sort redirection for Person priperties
        // The DAO sorts user entities, so person fields must be addressed through the Person path.
        // For example, "LastName" becomes "Person.LastName", while any other column name passes
        // through unchanged. The caller's sorting object is changed in place.
        switch (sorting.SortingColumn)
        {
            case "LastName":
                sorting.SortingColumn = "Person.LastName";
                break;
            case "FirstName":
                sorting.SortingColumn = "Person.FirstName";
                break;
            case "SortName":
                sorting.SortingColumn = "Person.SortName";
                break;
            case "BirthDate":
                sorting.SortingColumn = "Person.BirthDate";
                break;
        }
        #endregion
        var pagedList = UserDao.GetUsersByParameters(userId, parishId, search, addressTypeId, null, paging, sorting, personTypeKeys, birthDate);

        var dtos = new List<UserWithDetailDto>();
        foreach (User x in pagedList.CurrentData)
        {
            UserWithDetailDto currentUser = x.CreateUserWithDetailDto();
            // person
            PersonExt.FillAddress(currentUser.Person, x.Person);
            if (loadProfiles)
                currentUser.Profiles = UPService.GetItems(x.Id);

            dtos.Add(currentUser);
        }

        return new PagedDataDto<UserWithDetailDto>(dtos, pagedList.TotalItems);
    }

    /// <summary>Get users with acting places by parameters.</summary>
    /// <param name="search">Searched text in the user name.</param>
    /// <param name="parishId">Searched parish</param>
    /// <param name="personTypeKeys">Keys of person types</param>
    /// <param name="profileKey">Key of universal profile</param>
    /// <param name="profileValue">Value of universal profile if needed.</param>
    /// <param name="paging">Paging.</param>
    /// <returns>Users with acting places.</returns>
    [Transaction]
    public PagedDataDto<UserWithDetailDto> GetUsersWithActingPlaces(string search, Guid? parishId, List<string> personTypeKeys, string profileKey, List<string> profileValue, PagingInfoDto paging)
    {
        // Null keys mean no type id list is passed. Keys that match no person type give an empty
        // list. Only addresses of the acting type are searched.
        var typeIds = personTypeKeys == null ? null : PersonTypes.ET.Where(t => personTypeKeys.Contains(t.Key)).Select(t => t.Id).ToList();
        var operationalType = AddressTypes.ET.FindByEnum(AddressTypes.AddressTypeEnum.Acting).Id;

        if (paging == null)
            paging = new PagingInfoDto(0, int.MaxValue);

        // default as sorting is not used
        var sorting = new SortingInfoDto("", SortDirection.Ascending);


        var pagedList = WorkplaceDao.GetWorkplacesByParameters(null, parishId, search, operationalType, typeIds, profileKey, profileValue, paging, sorting);

        var dtos = new List<UserWithDetailDto>();
        foreach (var workplace in pagedList.CurrentData)
        {
            var dto = new UserWithDetailDto();
            // The id and phone come from the person's first user, so each returned workplace's
            // person must have at least one user.
            dto.Id = workplace.Person.Users[0].Id;
            dto.Person = workplace.CreateDto();
            dto.PhoneNumber = workplace.Person.Users[0].Phone;
            dto.Profiles = UPService.GetItems(dto.Id);
            dtos.Add(dto);
        }

        return new PagedDataDto<UserWithDetailDto>(dtos, pagedList.TotalItems);
    }

    /// <summary>
    /// Finds the linked patients.
    /// </summary>
    /// <param name="targetid">The targetid.</param>
    [Transaction]
    public List<CooperativePersonDto> FindLinkedPatients(Guid targetid)
    {
        // Links are queried as valid at the current local time.
        var param = new LinkedPatientSearchParam()
        {
            PersonId = targetid,
            ValidDate = DateTime.Now
        };
        // The `as` cast yields a null entry for any item that is not a CooperativePersonDto, so
        // the list can contain nulls.
        return this.LinkedPatientProvider.GetData(param).Select(x => x as CooperativePersonDto).ToList();
    }

    [Transaction]
    public OperationResultDto LinkPatient(Guid targetid, Guid patientid)
    {
        var rtn = new OperationResultDto();

        var param = new LinkedPatientSearchParam()
        {
            PersonId = targetid,
            UserId = SecurityService.CurrentUser.Id
        };

        var patient = this.GetPersonDetail(patientid);
        // The patient is validated under the "PatientLink" rule set with the target id supplied as
        // context. The link is saved only when the result is OK.
        ValidationResultsDto results = this.ValidationService.Validate(patient, "PatientLink",
                                                                    new Dictionary<string, object>()
                                                                    {
                                                                        {"targetid", targetid}
                                                                    });

        if (results.Result == ValidationResult.OK)
        {
            this.LinkedPatientProvider.Save(patient, param);
            rtn.Result = OperationResultDto.OpResult.OK;
        }
        else
        {
            rtn.Result = OperationResultDto.OpResult.Fail;
            // Error messages are resolved through the Spring application context, and only the
            // string results are kept.
            rtn.ErrorMessages = results.Errors.GetResolvedErrors("error", Spring.Context.Support.ContextRegistry.GetContext()).OfType<string>().ToList();
        }


        return rtn;
    }

    [Transaction]
    public OperationResultDto UnlinkPatient(Guid linkid)
    {
        // The result is set to OK before the delete is attempted. A failing delete surfaces as an
        // exception and does not return a Fail result.
        var rtn = new OperationResultDto();
        rtn.Result = OperationResultDto.OpResult.OK;

        this.LinkedPatientProvider.Delete(linkid);

        return rtn;
    }
}
