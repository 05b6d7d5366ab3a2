/*
 * Answers institution queries for the signed-in user and turns institution, workplace and address
 * entities into DTOs. It also gives an institution a sequential number, stored in its Vdl
 * property. The two paged searches first run PrepareParamsForSearch, which checks the arguments,
 * rewrites the caller's sort column and filter lists and, when results are limited to the user,
 * fills empty district and type lists from cached tables. Only then do they query the DAO. The
 * detail lookup follows either a workplace or an institution, and workplace contact hours fall
 * back to those of the institution. FindRepUserIdByDistrict reads a district-to-representative map
 * that is cached for eight hours and shared by every call.
 */
using PRIVONOR.Core;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TerritoryManagement.Contract.Settings;
using NHibernate.Linq;
using Serilog;
using Spring.Transaction.Interceptor;
using Spring.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Service
{
    /// <summary>
    /// Every dependency is set through a public property. Most public methods run in a
    /// Spring-declared transaction, and most of those are marked read-only.
    /// </summary>
    public class InstitutionSearchService : IInstitutionSearchService
    {
        /// <summary>
        /// Static, so one logger is shared by all instances; only FindRepUserIdByDistrict writes to
        /// it.
        /// </summary>
        static readonly Serilog.ILogger log = Serilog.Log.ForContext<InstitutionSearchService>();

        public ISecurityService SecurityService { get; set; }
        public ICacheService CacheService { get; set; }

        public IWorkplaceDao WorkplaceDao { get; set; }
        public IInstitutionDao InstitutionDao { get; set; }
        public IInstitutionUnitDao InstitutionUnitDao { get; set; }
        public IInstitutionChainDao InstitutionChainDao { get; set; }
        public ILinkUserRelDao LinkUserRelDao { get; set; }
        public ILinkBeitypeRelDao LinkBeitypeRelDao { get; set; }
        public ILinkOrgUnitRelDao LinkOrgUnitRelDao { get; set; }
        public IPersonDao PersonDao { get; set; }
        public IContactHourDao ContactHourDao { get; set; }
        public ICatchmentPharmacyDao CatchmentPharmacyDao { get; set; }

        /// <summary>
        /// Used only by GetInstitutionDetail, to read the custom institution profile value.
        /// </summary>
        public IMaintainDynamicValuesService DFService { get; set; }
        /// <summary>
        /// Its Settings are cast to SearchSettings; if they are another type, a null profile id is
        /// passed on.
        /// </summary>
        public BaseSearchSettingsProvider SearchSettingsProvider { get; set; }
        /// <summary>
        /// Generic access to active entities, used in FindRepUserIdByDistrict to look up districts,
        /// reps and users.
        /// </summary>
        public IHibernateDaoSupportImpl Dao { get; set; }

        [Transaction(ReadOnly = true)]
        public virtual PagedDataDto<InstitutionSimpleDto> Search(InstitutionSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si, bool onlyusers = true)
        {
            PagedDataDto<Institution> data;
            List<Guid> geo, types;
            string collate;
            IList<DfValue> prf;

            // Must run before the DAO call: it maps the sort column onto an entity path and builds
            // the district and type lists. The data it sets is null and is replaced on the next
            // line.
            PrepareParamsForSearch(search, pi, si, onlyusers, out data, out geo, out types, out collate, out prf);

            data = InstitutionDao.SearchInstitutionWithPaging(search.Name, geo, types, pi, si, SecurityService.CurrentUser.Id, prf, search.TgItemId, search.TargetGroupOnly, collate, alsoDeactivatedAddresses: search.AlsoDectivatedAddresses);

            return new PagedDataDto<InstitutionSimpleDto>(data.CurrentData.Select(x =>
            {
                var dto = x.CreateSimpleDto();
                dto.Address = x.Address.CreateDto();
                dto.WorkplaceId = null;
                return dto;
            }).ToList(), data.TotalItems);
        }

        [Transaction(ReadOnly = true)]
        public virtual PagedDataDto<InstitutionDto> SearchFullInstitutions(InstitutionSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si, bool onlyusers = true)
        {
            PagedDataDto<Institution> data;
            List<Guid> geo, types;
            string collate;
            IList<DfValue> prf;

            PrepareParamsForSearch(search, pi, si, onlyusers, out data, out geo, out types, out collate, out prf);

            data = InstitutionDao.SearchInstitutionWithPaging(search.Name, geo, types, pi, si, SecurityService.CurrentUser.Id, prf, search.TgItemId, search.TargetGroupOnly, collate, null, search.AlsoDectivatedAddresses, null, true);

            return new PagedDataDto<InstitutionDto>(data.CurrentData.Select(x =>
            {
                var dto = x.CreateDto();
                dto.Address = x.Address.CreateDto();
                dto.InstitutionType = x.InstitutionType?.CreateDto();
                dto.WorkplaceId = null;
                return dto;
            }).ToList(), data.TotalItems);
        }

        /// <summary>
        /// Changes the caller's objects: si.SortingColumn may be rewritten, null filter lists on
        /// search are replaced by empty ones, and an empty Guid entry is removed from them. Throws
        /// when search, paging or sorting is null.
        /// </summary>
        protected void PrepareParamsForSearch(InstitutionSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si, bool onlyusers, out PagedDataDto<Institution> data, out List<Guid> geo, out List<Guid> types, out string collate, out IList<DfValue> prf)
        {
            AssertUtils.ArgumentNotNull(search, "filter");
            AssertUtils.ArgumentNotNull(pi, "paging");
            AssertUtils.ArgumentNotNull(si, "sorting");

            // Grid column names are mapped to address paths the query can sort by; for example
            // "City" becomes "Address.City". Any other name is passed through unchanged.
            switch (si.SortingColumn)
            {
                case "Street": si.SortingColumn = "Address.Line1"; break;
                case "City": si.SortingColumn = "Address.City"; break;
                case "ZIP": si.SortingColumn = "Address.Zip"; break;
                case "DistrictId": si.SortingColumn = "Address.GeoUnit.Name"; break;
            }

            SecurityService.ThrowIfNotAuthenticated();
            data = null;

            if (search.GeoUnit == null)
                search.GeoUnit = new List<Guid>();
            else
                search.GeoUnit.Remove(Guid.Empty);

            if (search.Types == null)
                search.Types = new List<Guid>();
            else
                search.Types.Remove(Guid.Empty);

            // Copies are taken so that filling them from the user's profile below does not change
            // the caller's filter lists.
            geo = new List<Guid>(search.GeoUnit);
            types = new List<Guid>(search.Types);

            // When onlyusers is false, empty district or type lists are passed to the DAO empty.
            if (onlyusers)
            {
                // pokud je nastaveno omezeni uzivatelskym profilem, pak predat vse, co je na profilu uzivatelem nastaveno
                if (geo.Count == 0)
                    geo = UserGeoUnits.ET[SecurityService.CurrentUser.PersonId].Select(x => x.Id).ToList();

                if (types.Count == 0)
                    types = InstitutionTypes.ET.Select(x => x.Id).ToList();
            }

            // Collation is null when the SEARCH_COLLATE system setting is absent.
            collate = SysInfoTable.SEARCH_COLLATE?.Value;

            prf = null;
            // A null Profiles list gives a null prf, while an empty list gives an empty one. Each
            // entry carries only the profile item id and its value.
            if (search.Profiles != null)
            {
                prf = search.Profiles.Select(prfdto => new DfValue { DfItem = new DfItem { Id = prfdto.ItemId }, Value = prfdto.Value }).ToList();
            }
        }

        [Transaction]
        [Obsolete]
        public PagedDataDto<InstitutionDto> SearchCoupled(Guid personid, PagingInfoDto pi, SortingInfoDto si)
        {
            AssertUtils.ArgumentNotNull(pi, "paging");
            AssertUtils.ArgumentNotNull(si, "sorting");

            SecurityService.ThrowIfNotAuthenticated();

            // actually, this should do Institution dao, but it doesn't work with joins API on DB level
            // it is not working because of parent institution.. in that case hibernate fires error that it can't load same thing more than once
            // needs to be re-engineered
            var geo = UserGeoUnits.ET[SecurityService.CurrentUser.PersonId].Select(x => x.Id).ToList();
            var types = InstitutionTypes.ET.Select(x => x.Id).ToList();

            var data = WorkplaceDao.SearchWorkplaceWithPaging(
                    institutionid: null,
                    personid: personid,
                    pi: pi,
                    si: si,
                    userid: this.SecurityService.CurrentUser.Id,
                    geounits: geo,
                    types: types);

            return new PagedDataDto<InstitutionDto>(data.CurrentData.Select(x =>
            {
                var dto = x.Institution.CreateDto();
                dto.Address = x.Address.CreateDto();
                dto.WorkplaceId = x.Id;
                return dto;
            }).ToList(), data.TotalItems);
        }

        [Transaction(ReadOnly = true)]
        public virtual IList<ContactInformationDto> GetInstitutionDetail(Guid? id, Guid? wksid, bool loadunits = false, bool loadcustomprofile = false, bool evaluateOwnership = false)
        {
            if (id == null && wksid == null)
                throw new ArgumentNullException();

            SecurityService.ThrowIfNotAuthenticated();

            IList<ContactInformationDto> output = new List<ContactInformationDto>();
            if (wksid != null)
            {
                var wks = WorkplaceDao.InstitutionFindWithWorkplace(null, null, wksid);

                // Throws when no workplace matches wksid.
                PRIVONORAssertUtils.ArgumentHasItems(wks, "workplace");

                foreach (var item in wks)
                {
                    var dtoWks = item.CreateContactInfoDto();
                    dtoWks.Institution = item.Institution.CreateDto();
                    dtoWks.Institution.Address = item.Address.CreateDto();
                    // Active only when both the institution's address and the workplace are
                    // active. With evaluateOwnership, the address district must also be one of the
                    // current user's districts.
                    dtoWks.IsActive = item.Institution.Address.IsActive && item.Flag == ObjectState.Active;
                    if (evaluateOwnership) {
                        var belongsInHisArea = UserGeoUnits.ET[SecurityService.CurrentUser.PersonId].Select(x => x.Id).Contains(dtoWks.Institution.Address.GeoUnit.Id);
                        dtoWks.IsActive = dtoWks.IsActive && belongsInHisArea;
                    }

                    // load inst. contact hours from DB
                    var contactHours = ContactHourDao.FindByOwner(item.Id);
                    // The workplace's own hours win; the institution's hours are used only when
                    // the workplace has none at all.
                    if (contactHours.Count == 0)
                    {
                        contactHours = ContactHourDao.FindByOwner(item.Institution.Id);
                    }

                    // Entries whose From and To both equal ContactHour.Default are dropped, so
                    // default-only rows never reach the caller.
                    dtoWks.ContactHours = contactHours.Where(
                        x => x.From != ContactHour.Default || x.To != ContactHour.Default
                    ).Select(x => x.CreateDto()).ToList();

                    if (loadunits && item.Institution.IntsUntis != null && item.Institution.IntsUntis.Count > 0)
                    {
                        dtoWks.Institution.InstitutionUnits = item.Institution.IntsUntis.Select(x => x.CreateDto()).ToList();
                    }

                    output.Add(dtoWks);
                }
            }
            else
            {
                var inst = InstitutionDao.Find(id.Value);
                var dtoInst = inst.CreateDto();
                // Unlike the workplace path, this path also fills the institution type and the
                // address's district DTO.
                dtoInst.InstitutionType = inst.InstitutionType.CreateDto();

                var output1 = dtoInst.CreateContactInfo();
                output1.IsActive = inst.Flag == ObjectState.Active && inst.Address.IsActive;
                dtoInst.Address = inst.Address.CreateDto();
                dtoInst.Address.GeoUnit = inst.Address.GeoUnit.CreateDto();

                // load inst. contact hours from DB
                var contactHours = ContactHourDao.FindByOwner(id.Value);

                output1.ContactHours = contactHours.Where(
                    x => x.From != ContactHour.Default || x.To != ContactHour.Default
                ).Select(x => x.CreateDto()).ToList();

                output1.Institution = dtoInst;
                if (evaluateOwnership)
                {
                    var belongsInHisArea = UserGeoUnits.ET[SecurityService.CurrentUser.PersonId].Select(x => x.Id).Contains(output1.Institution.Address.GeoUnit.Id);
                    output1.IsActive = output1.IsActive && belongsInHisArea;
                }

                if (loadunits && inst.IntsUntis != null && inst.IntsUntis.Count > 0)
                {
                    output1.Institution.InstitutionUnits = inst.IntsUntis.Select(x => x.CreateDto()).ToList();
                }

                // Takes the first value of the configured custom profile for this institution, or
                // null when there is none.
                if (loadcustomprofile)
                {
                    output1.Institution.CustomProfile = DFService.GetValue((SearchSettingsProvider.Settings as SearchSettings)?.CustomInstProfileId, relatedobject: inst.Id).FirstOrDefault();
                }

                output.Add(output1);
            }

            return output;
        }

        [Transaction(ReadOnly = true)]
        public IList<InstitutionDto> CatchmentPharmaciesList(Guid personId)
        {
            List<InstitutionDto> output = new List<InstitutionDto>();
            foreach (var item in CatchmentPharmacyDao.CatchmentPharmaciesList(
                    personId: personId,
                    userId: SecurityService.CurrentUser.Id,
                    date: DateTime.Now,
                    relTypeKey: CatchmentPharmacyTypes.PharmacyDoctor.Key))
            {
                var dto = item.Institution.CreateDto();
                dto.Address = item.Institution.Address.CreateDto();
                output.Add(dto);
            }

            return output;
        }

        [Transaction(ReadOnly = true)]
        public InstitutionDto Search(Guid instId)
        {
            var result = InstitutionDao.Find(instId);
            if (result is not null)
            {
                var dto = result.CreateDto();
                dto.Address = result.Address.CreateDto();
                return dto;
            }
            else
            {
                return null;
            }
        }

        [Transaction(ReadOnly = true)]
        public List<InstitutionDto> List(IEnumerable<Guid> institutionIds = null, Guid? geoUnitId = null, Guid? addressId = null)
        {
            var instList = InstitutionDao.GetInstitutions(institutionIds, geoUnitId, addressId);

            var rv = new List<InstitutionDto>(instList.Count);
            foreach (var inst in instList)
            {
                var dto = inst.CreateDto();
                dto.Address = inst.Address.CreateDto();
                dto.InstitutionType = inst.InstitutionType.CreateDto();
                rv.Add(dto);
            }

            return rv;
        }

        [Transaction(ReadOnly = true)]
        public IList<InstitutionDto> GetChainProvider(Guid institutionId)
        {
            // Each chain relation is mapped to the DTO of its Chain institution.
            return InstitutionChainDao.GetChainProvider(institutionId).Select(x => x.Chain.CreateDto()).ToList();
        }

        /// <summary>
        /// Runs without a transaction attribute, unlike most other query methods here.
        /// </summary>
        public List<InstitutionDto> GetInstitutions(string ico)
        {
            var instList = InstitutionDao.GetInstitutions(ico);

            var rv = new List<InstitutionDto>(instList.Count);
            foreach (var inst in instList)
            {
                var dto = inst.CreateDto();
                dto.Address = inst.Address.CreateDto();
                rv.Add(dto);
            }

            return rv;
        }

        [Transaction(ReadOnly = true)]
        public Guid? FindRepUserIdByDistrict(InstitutionSimpleDto institution)
        {
            // Takes the district from the DTO's address when one is present, and otherwise reads
            // it from the database. FirstOrDefault yields Guid.Empty when no active institution
            // matches, which leads to the warning below.
            var owningDistrictId = institution.Address?.GeoUnit.Id
                ?? Dao.GetActive<Institution>().Where(i => i.Id == institution.Id).Select(i => i.Address.GeoUnit.Id)
                    .FirstOrDefault();
            if (owningDistrictId == Guid.Empty)
            {
                log.Warning("Can't load institution with {Id}", institution.Id);
                return null;
            }

            // The map is stored under a fixed cache key for eight hours and shared by all callers,
            // so rep reassignments are not seen until it expires. A district with no matching rep
            // user has no entry and gives null.
            if (!CacheService.GetOrCreate("InstitutionSearchService_DistrToRepMap", () =>
            {
                // This query mirrors what is being used on the Repstructure screens for locating subordinates
                var allGeoUnits = Dao.GetActive<BeGeoUnit>().AddValidityFilter()
                    .Where(bg => bg.Person.PersonType.Id == OrgStructPersonTypes.Rep.Id)
                    .Select(bg => new { PersonId = bg.Person.Id, GeoUnitId = bg.GeoUnit.Id })
                    .ToList();

                var allUsers = Dao.GetActive<User>().AddValidityFilter()
                    .Where(u => u.Person.PersonType.Id == OrgStructPersonTypes.Rep.Id)
                    .Select(u => new { UserId = u.Id, PersonId = u.Person.Id })
                    .ToList();

                Dictionary<Guid, Guid?> output = new Dictionary<Guid, Guid?>();
                foreach (var grp in allGeoUnits.GroupBy(bg => bg.GeoUnitId))
                {
                    // With several reps in one district, the first user in query order wins. For
                    // example, if district D has persons P1 and P2 and the user list holds U1 for
                    // P2 before U2 for P1, D maps to U1.
                    Guid? repUserId = allUsers.FirstOrDefault(u => grp.Any(bg => bg.PersonId == u.PersonId))?.UserId;
                    if (repUserId != null)
                    {
                        output.Add(grp.Key, repUserId);
                    }
                }
                return output;
            }, DateTimeOffset.Now + TimeSpan.FromHours(8)).TryGetValue(owningDistrictId, out var repUserId))
            {
                return null;
            }

            return repUserId;
        }

        public InstitutionDto Find(int vdl)
        {
            var result = InstitutionDao.Find(vdl);
            if (result is not null)
            {
                var dto = result.CreateDto();
                dto.Address = result.Address.CreateDto();
                return dto;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Static, so calls to AssignVdl within one process run one at a time.
        /// </summary>
        private static readonly object VdlLock = new object();

        [Transaction]
        public int AssignVdl(Guid institutionId)
        {
            lock (VdlLock)
            {
                var inst = InstitutionDao.Find(institutionId);

                if (inst.Vdl is not null)
                {
                    return inst.Vdl.Value;
                }

                // The next number is the current maximum plus one, e.g. a maximum of 1041 gives
                // 1042. The maximum is read with a database lock held until the transaction ends,
                // so two callers, here or on another server, cannot both read 1041.
                var maxVdl = InstitutionDao.GetMaxVdl();
                // The pre-increment makes the stored value and the returned value both the maximum
                // plus one.
                inst.Vdl = ++maxVdl;

                InstitutionDao.Save(inst);

                return maxVdl;
            }
        }

        [Transaction]
        public Dictionary<Guid, string> GetInstitutionIdWithProfileValue(Guid profileId, Guid profileFilterId, string profileFilterValue)
        {
            return InstitutionDao.GetInstitutionIdWithProfileValue(profileId, profileFilterId, profileFilterValue);
        }

        [Transaction(ReadOnly = true)]
        public List<InstitutionSimpleDto> ListAllVdl()
        {
            return InstitutionDao.GetActive()
                .Fetch(i => i.Address).Fetch(i => i.InstitutionType)
                .Where(i => i.Vdl != null)
                .ToList()
                .Select(i =>
                {
                    var instDto = i.CreateSimpleDto();
                    instDto.Address = i.Address.CreateDto();
                    instDto.InstitutionType = i.InstitutionType.CreateDto();
                    return instDto;
                })
                .ToList();
        }

        [Transaction(ReadOnly = true)]
        public Guid FindByIdno(string idno1)
        {
            return InstitutionDao.GetActive()
                .Where(i => i.Idno1 == idno1).Select(i => i.Id).FirstOrDefault();
        }

        /// <summary>
        /// Replaces literal, case-sensitive tokens such as "{Name}". A null field value removes its
        /// token, since string.Replace treats a null replacement as empty.
        /// </summary>
        public string TranslateInstitutionPlaceholders(InstitutionDto inst, string str)
        {
            str = str.Replace("{Id}", inst.Id.ToString());
            str = str.Replace("{Name}", inst.Name);
            str = str.Replace("{Idno1}", inst.Idno1);
            str = str.Replace("{Idno2}", inst.Idno2);
            str = str.Replace("{Ico}", inst.Ico);
            str = str.Replace("{Dic}", inst.Dic);

            return str;
        }

        /// <summary>
        /// Merges the links assigned to the user, to the user's person type and to the user's
        /// current org units. Union drops duplicates only as LinkDto equality decides. Only
        /// published links of type "INSTITUTION_LINK" are kept.
        /// </summary>
        public IList<LinkDto> GetLinks()
        {
            var user = SecurityService.CurrentUser;
            var person = PersonDao.Find(user.PersonId);

            List<LinkDto> links = LinkBeitypeRelDao.FindByPerson(person.PersonType.Id).Select(x => x.Link.CreateDto()).ToList();

            // Org units are looked up for the current user on today's UTC date.
            var personUnits = PersonOrgUnits.ET[new PersonOrgUnitKey { UserId = user.Id, Date = DateTime.Now.ToUtcDate() }];
            List<Guid> personUnitsList = personUnits.Select(x => x.OrgUnitId).ToList();
            List<LinkDto> linksUni = LinkOrgUnitRelDao.FindByPerson(user.PersonId, personUnitsList).Select(x => x.Link.CreateDto()).ToList();

            return LinkUserRelDao.FindByUserAndType(user.Id)
                       .Select(x => x.Link.CreateDto()).Union(links).Union(linksUni).ToList()
                   .Where(x => x.Published && x.LinkType.Key == "INSTITUTION_LINK").ToList();
        }
    }
}
