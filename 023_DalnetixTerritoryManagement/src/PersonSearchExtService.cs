/*
 * Extends the base person search service with period-aware contact-detail lookup and paged person
 * search. Both public methods first pick a period id: the active target group's period if it has
 * one, otherwise the current cycle's id, otherwise Guid.Empty. That id is passed to the workplace
 * DAO queries. GetContactDetail turns each workplace row into a ContactInformationDto with person,
 * position, specializations, institution and contact hours. Search rewrites sorting columns,
 * assembles extra query parameters and maps each paged workplace to a PersonSimpleDto, and both
 * methods run in read-only transactions.
 */
using System;
using System.Collections.Generic;
using PRIVONOR.Core;
using System.Linq;
using Welvolor.ExpressionTree;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.TerritoryManagement.Contract.Dto;
using Spring.Transaction.Interceptor;
using DateTime = System.DateTime;
using Dalnetix.TerritoryManagement.Contract.Settings;
using Dalnetix.TerritoryManagement.Dto.Helper;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;



namespace Dalnetix.TerritoryManagement
{
    public class PersonSearchExtService : PersonSearchService
    {
        /// <summary>
        /// Injected dependency, used here only for GetActiveTg, whose result decides the period
        /// filter in both methods.
        /// </summary>
        public IManageContactDetailService ManageContactDetailService { get; set; }

        [Transaction(ReadOnly = true)]
        public override IList<ContactInformationDto> GetContactDetail(Guid? id, Guid? wksid, bool loadcustomprofile = false, bool primaryonly = false, bool throwifnotfound = true, bool loadInstitutionAddress = false, bool loadActiveOnly = true, bool loadUnits = false, bool evaluateOwnership = false)
        {
            // Runs first because CurrentUser.Id is read later for the workplace query.
            this.SecurityService.ThrowIfNotAuthenticated();
            var activeTg = ManageContactDetailService.GetActiveTg(null);
            // Guid.Empty remains the period when there is neither an active target group with a
            // period nor a current cycle.
            var periodId = Guid.Empty;
            if (activeTg != null && activeTg.PeriodId.HasValue)
            {
                periodId = activeTg.PeriodId.Value;
            }
            else if (Cycles.ET.GetCurrent() != null)
            {
                periodId = Cycles.ET.GetCurrent().Id;
            }
            var workplaces = WorkplaceDao.PersonFindWithWorkplace(id, wksid, loadActiveOnly, false, periodid: periodId, userid: this.SecurityService.CurrentUser.Id);
            // With throwifnotfound the assertion rejects an empty result. Otherwise a null or
            // empty list reaches the next check and the method returns null, not an empty list.
            if (throwifnotfound)
            {
                PRIVONORAssertUtils.ArgumentHasItems(workplaces, "workplace");
            }
            if (workplaces == null || workplaces.Count == 0)
            {
                return null;
            }
            // Resolved only when a person id was given, and from the full list before primaryonly
            // trims it, so the primary choice does not depend on that flag.
            var primaryId = id.HasValue ? ResolvePrimaryWorkplaceId(workplaces) : null;
            if (primaryonly)
            {
                // Keeps one workplace. Descending order on Primary puts a true flag first, so
                // flags [false, true, false] keep the second. With no primary, OrderByDescending
                // is stable, so the first in DAO order is kept.
                workplaces = workplaces.OrderByDescending(x => x.Primary).Take(1).ToList();
            }
            var res = new List<ContactInformationDto>();
            foreach (var w in workplaces)
            {
                ContactInformationDto next = w.CreateContactInfoDto();
                // When no primary id was resolved, IsPrimary keeps whatever CreateContactInfoDto
                // set.
                if (primaryId.HasValue)
                {
                    next.IsPrimary = (w.Id == primaryId.Value);
                }
                next.Person = w.CreatePersonWithCountersDto();
                if (w.Position != null)
                {
                    next.Position = w.Position.CreateDto();
                    // Two separate CreateDto calls give the contact and the person their own
                    // position DTO objects.
                    next.Person.Position = w.Position.CreateDto();
                }
                // Keeps Spec1 to Spec3 order and skips null slots. The person's single
                // Specialization is the first non-null one, so Spec1 null and Spec2 set gives
                // Spec2.
                next.Specializations = new List<OrderedKeyNameWithExtIdDto>();
                if (w.Spec1 != null)
                {
                    next.Specializations.Add(w.Spec1.CreateDto());
                }
                if (w.Spec2 != null)
                {
                    next.Specializations.Add(w.Spec2.CreateDto());
                }
                if (w.Spec3 != null)
                {
                    next.Specializations.Add(w.Spec3.CreateDto());
                }
                if (next.Specializations.Count > 0)
                {
                    next.Person.Specialization = next.Specializations[0];
                }
                next.Person.WorkplaceId = w.Id;
                next.Person.Address = w.Address.CreateDto();
                next.Institution = w.Institution.CreateDto();
                if (loadInstitutionAddress)
                {
                    next.Institution.Address = w.Institution.Address.CreateDto();
                }
                if (loadUnits)
                {
                    next.Institution.InstitutionUnits = w.Institution.IntsUntis.Select(x => x.CreateDto()).ToList();
                }
                next.InstitutionUnit = w.InstUnit?.CreateDto();
                var contactHours = ContactHourDao.FindByOwner(w.Id);
                // Drops hours whose From and To both equal ContactHour.Default. An entry with only
                // one bound left at the default is kept.
                next.ContactHours = contactHours.Where(x => x.From != ContactHour.Default || x.To != ContactHour.Default).Select(x => x.CreateDto()).ToList();
                // Active only when the workplace flag, the person flag and the address are all
                // active. Ownership evaluation below can only turn this off, never on.
                next.IsActive = ((w.Flag == ObjectState.Active) && (w.Person.Flag == ObjectState.Active) && w.Address.IsActive);
                if (evaluateOwnership)
                {
                    // Ownership holds when the geo unit of the person's address is among the geo
                    // units listed for the current user's person id.
                    var isValid = UserGeoUnits.ET[this.SecurityService.CurrentUser.PersonId].Select(x => x.Id).Contains(next.Person.Address.GeoUnit.Id);
                    next.IsActive &= isValid;
                }

                if (loadcustomprofile)
                {
                    // The profile id is null when the settings are not a SearchSettings. The first
                    // returned value is used, or null if none.
                    next.Person.CustomProfile = this.DFService.GetValue((SearchSettingsProvider.Settings as SearchSettings)?.CustomPersProfileId, w.Person.Id).FirstOrDefault();
                }
                res.Add(next);
            }
            return res;

        }

        [Transaction(ReadOnly = true)]
        public override PagedDataDto<PersonSimpleDto> Search(PersonSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si, bool onlyusers = true)
        {
            // Columns without a dot get a "Person." prefix so they address the person of the
            // workplace query, so "LastName;Institution.Name" becomes
            // "Person.LastName;Institution.Name". Cloning keeps the caller's sorting object
            // unchanged.
            if (!string.IsNullOrEmpty(si?.SortingColumn))
            {
                si = si.Clone();

                var coll = si.SortingColumn.Split(';');
                foreach (var i in coll)
                {
                    if (!i.Contains("."))
                        si.SortingColumn = si.SortingColumn.Replace(i, "Person." + i);
                }
            }

            List<Guid> types;
            PagedDataDto<Workplace> workplaces;
            List<Guid> positionIds;
            List<Guid> specIds;
            IList<DfValue> dnfvalues;
            string sex;
            // Fills the out parameters for types, positions, specializations, sex and
            // dynamic-field values from the search DTO.
            PrepareParamsForSearch(search, onlyusers, out workplaces, out types, out positionIds, out specIds,
                out sex, out dnfvalues);
            var activeTg = ManageContactDetailService.GetActiveTg(null);
            var periodId = Guid.Empty;
            if (activeTg != null && activeTg.PeriodId.HasValue)
            {
                periodId = activeTg.PeriodId.Value;
            }
            else
            {
                var tmp = Cycles.ET.GetCurrent();
                if (tmp != null)
                {
                    periodId = tmp.Id;
                }
            }

            // "periodid" is always present. The other keys are added only when their filter is
            // set.
            Dictionary<string, object> additionalParams = new Dictionary<string, object> { { "periodid", periodId } };
            if (search.LastVisitFrom != null)
            {
                // LastVisitFrom and LastVisitTo are day counts back from now, cut to midnight. For
                // example, 30 gives the date thirty days before today at 00:00.
                var x = DateTime.Now.AddDays(-search.LastVisitFrom.Value).Date;
                additionalParams.Add("lastvisitdatefrom", x);
            }
            if (search.LastVisitTo != null)
            {
                var x = DateTime.Now.AddDays(-search.LastVisitTo.Value).Date;
                additionalParams.Add("lastvisitdateto", x);
            }
            if (search.ProfileFilter != null)
                additionalParams.Add("pfexpr", search.ProfileFilter);


            // When both profile filters are set, they are combined under one AND node. Otherwise
            // whichever one exists is stored as "pfexpr".
            if (search.ProfileFilterTransient != null)
            {
                if (additionalParams.ContainsKey("pfexpr"))
                {
                    var node = FlatNodeBuilder.Create().MultipleAnd();
                    node.Add(search.ProfileFilter).Add(search.ProfileFilterTransient);
                    additionalParams["pfexpr"] = node;
                }
                else
                {
                    additionalParams.Add("pfexpr", search.ProfileFilterTransient);
                }
            }
            var st = SearchSettingsProvider.Settings as SearchSettings;



            // Runs with activeadronly set. User tags are passed only when FilterByTags is on, and
            // null otherwise.
            var pagedWorkplaces = WorkplaceDao.SearchPersonWithPaging(search.Name, types, positionIds, specIds, pi, si,
                this.SecurityService.CurrentUser.Id, search.TgItemId, dnfvalues, search.TargetGroupOnly,  
                sex, activeadronly: true, 
                 search.Phone, search.BirthNumber, search.SearchTextInSpec, search.Ico, search.Gender, false, search.PrimaryOnly, additionalParams, search.InstitutionId, personId: null, searchInInstExtId: search.SearchTextInInstitutionExtIds,
                filterByTags: search.FilterByTags ? search.UserTags : null, personAnnouncements: search.PersonAnnouncementSearch, searchSettings: st);
            // TotalItems comes from the paged query, not from the mapped page, so paging counts
            // stay intact.
            return new PagedDataDto<PersonSimpleDto>(pagedWorkplaces.CurrentData.Select(x =>
            {
                var res = x.CreatePersonWithCountersDto();
                res.Address = x.Address.CreateDto();
                res.WorkplaceId = x.Id;
                res.Specialization = x.Spec1?.CreateDto();
                // Only the position id is carried here, unlike GetContactDetail, which builds the
                // full position DTO.
                res.Position = x.Position != null ? new DramerexTypeDto(x.Position.Id) : null;
                res.Institution = x.Institution?.CreateDto();
                var customProfileId = (SearchSettingsProvider.Settings as SearchSettings)?.CustomPersProfileId;
                // The profile value is loaded only for a non-null, non-empty id, with one
                // DFService call per row.
                if (customProfileId != null && customProfileId != Guid.Empty)
                    res.CustomProfile = this.DFService.GetValue(customProfileId, x.Person.Id).FirstOrDefault();
                var advancedSearchSettings = (SearchSettingsProvider.Settings as SearchSettings)?.ProfileIdForAdvancedLastVisitLevelPerson;
                // Casting through object compiles whatever the static type is. At runtime it
                // throws InvalidCastException unless res really is a PersonWithCountersDto.
                if (advancedSearchSettings != null)
                    ((PersonWithCountersDto)(object)res).DaysFromLastVisitGroup = this.DFService.GetValue(advancedSearchSettings, x.Person.Id).FirstOrDefault()?.Value;
                return res;
            }).ToList(), pagedWorkplaces.TotalItems);


        }
    }
}
