/*
 * Answers two read-only queries over institutions and turns the results into DTOs.
 * GetInstitutionDetail builds contact-information DTOs either per workplace, when a workplace id
 * is given, or for one institution. It fills in addresses, contact hours and, when asked, units, a
 * custom profile and an ownership check against the current user's geo units. Search qualifies
 * sort columns and lets the base class prepare filter values. It then adds period, last-visit and
 * profile-filter parameters, pages through the institution DAO and maps each row with
 * CreateListDto. Both public methods pick the period the same way: the active target group's
 * period, else the current cycle, else Guid.Empty.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVONOR.Core;
using Dalnetix.TerritoryManagement.Contract.Dto;
using Dalnetix.TerritoryManagement.Contract.Settings;
using Dalnetix.TerritoryManagement.Dto.Helper;
using Welvolor.ExpressionTree;
using Spring.Transaction.Interceptor;
namespace Dalnetix.TerritoryManagement{
    public class InstitutionSearchExtService : InstitutionSearchService{
        /// <summary>
        /// Read in this class only to find the active target group whose period scopes the queries
        /// below.
        /// </summary>
        public IManageContactDetailService ManageContactDetailService{get;set;}
        [TransactionAttribute(ReadOnly=true)]
        
        public override IList<ContactInformationDto> GetInstitutionDetail(Guid? id, Guid? wksid, bool loadunits=false, bool loadcustomprofile=false, bool evaluateOwnership=false){
            // At least one id is required; when both are given, the workplace branch wins and id
            // only narrows the workplace lookup.
            if (!id.HasValue && !wksid.HasValue){
                throw new ArgumentNullException();
            }
            SecurityService.ThrowIfNotAuthenticated();
            var currentLocation = ManageContactDetailService.GetActiveTg(null);
            // Stays Guid.Empty when neither the target group nor Cycles has a period; in this
            // method it is only read by the institution branch.
            var currentCycle = Guid.Empty;
            if(currentLocation != null){
                if (currentLocation.PeriodId.HasValue) {
                    currentCycle = currentLocation.PeriodId.Value;
                    
                } else if (Cycles.ET.GetCurrent() != null) {
                    currentCycle = Cycles.ET.GetCurrent().Id;
                }
            }
            else{
                if (Cycles.ET.GetCurrent() != null) {
                    currentCycle = Cycles.ET.GetCurrent().Id;
                }
            }
            List<ContactInformationDto> items = new List<ContactInformationDto>();
            if (wksid.HasValue)
            {
                var wk = WorkplaceDao.InstitutionFindWithWorkplace(id, null, wksid, true);
                // An empty lookup fails here rather than returning an empty list.
                PRIVONORAssertUtils.ArgumentHasItems(wk, "workplace");
                foreach (var workplace in wk)
                {
                    var p = PersonExt.CreateContactInfoDto(workplace);
                    p.Institution = InstitutionExt.CreateDto(workplace.Institution);
                    p.Institution.Address = AddressExt.CreateDto(workplace.Address);
                    // Activity looks at the institution's address, while the DTO's address below
                    // comes from the workplace.
                    p.IsActive = (workplace.Institution.Address.IsActive && workplace.Flag == ObjectState.Active);
                    if (evaluateOwnership){
                        // Ownership keeps IsActive only if the workplace address's geo unit is
                        // among the current user's geo units.
                        p.IsActive &= UserGeoUnits.ET[this.SecurityService.CurrentUser.PersonId].Select(x => x.Id).Contains(p.Institution.Address.GeoUnit.Id);
                    }
                    
                    var worpkaceContactHours = ContactHourDao.FindByOwner(workplace.Id);
                    // A workplace with no contact hours of its own falls back to the hours stored
                    // on its institution.
                    if (worpkaceContactHours.Count == 0)
                    {
                        worpkaceContactHours = ContactHourDao.FindByOwner(workplace.Institution.Id);
                    }
                    // Keeps only entries whose From and To both differ from ContactHour.Default.
                    p.ContactHours = worpkaceContactHours.Where(x => x.From != ContactHour.Default && x.To != ContactHour.Default)
                                                           .Select(x => WorkplaceExt.CreateDto(x))
                                                           .ToList();
                    // Units are mapped only on request and only when the collection is non-empty;
                    // otherwise InstitutionUnits is left as the DTO factory set it.
                    if(loadunits && workplace.Institution.IntsUntis!=null && workplace.Institution.IntsUntis.Count>0){
                        p.Institution.InstitutionUnits = workplace.Institution.IntsUntis.Select(x => InstitutionExt.CreateDto(x))
                                                              .ToList();
                    }
                    items.Add(p);
                }
            }
            else
            {
                // The lookup is scoped by the resolved period and the current user id, which the
                // counters DTO on the next line draws on.
                var institution = InstitutionDao.FindExt(id.Value, currentCycle, SecurityService.CurrentUser.Id);
                var instWithCounters = ActivityCountersHelper.CreateInstitutionWithCountersDto(institution);
                instWithCounters.InstitutionType = DramerexTypeExt.CreateDto(institution.InstitutionType);
                var p = InstitutionExt.CreateContactInfo(instWithCounters);
                p.IsActive = (institution.Flag == ObjectState.Active && institution.Address.IsActive);
                instWithCounters.Address = AddressExt.CreateDto(institution.Address);
                // The geo unit must be set here, before the ownership check below reads
                // p.Institution.Address.GeoUnit.
                instWithCounters.Address.GeoUnit = AddressExt.CreateDto(institution.Address.GeoUnit);
                var instContactHours = ContactHourDao.FindByOwner(id.Value);
                // Unlike the workplace branch, an entry is kept when at least one of From or To
                // differs from the default.
                p.ContactHours = instContactHours.Where(x => x.From != ContactHour.Default || x.To != ContactHour.Default)
                                                     .Select(x => WorkplaceExt.CreateDto(x))
                                                     .ToList();
                // Assigned before the ownership and unit steps, which both go through
                // p.Institution.
                p.Institution = instWithCounters;
                if(evaluateOwnership){
                    p.IsActive &= UserGeoUnits.ET[this.SecurityService.CurrentUser.PersonId].Select(x => x.Id).Contains(p.Institution.Address.GeoUnit.Id);
                }
                if(loadunits && institution.IntsUntis!=null && institution.IntsUntis.Count>0){
                        p.Institution.InstitutionUnits = institution.IntsUntis.Select(x => InstitutionExt.CreateDto(x))
                                                              .ToList();
                }
                if (loadcustomprofile) {
                    // The profile id is null when the settings are not SearchSettings; only the
                    // first returned value is kept, or null if none.
                    p.Institution.CustomProfile = DFService.GetValue((this.SearchSettingsProvider.Settings as SearchSettings)?.CustomInstProfileId, institution.Id).FirstOrDefault();
                }
                items.Add(p);
            }
            return items;
        }
        [TransactionAttribute(ReadOnly=true)]
        
        public override PagedDataDto<InstitutionSimpleDto> Search(InstitutionSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si, bool onlyusers = true)
        {
            // Unqualified sort columns get an "Institution." prefix, e.g. "Name;Code" becomes
            // "Institution.Name;Institution.Code", while "Address.City" stays as is.
            if (!string.IsNullOrEmpty(si?.SortingColumn))
            {
                // The rewrite runs on the clone, so the caller's sorting info is not rewritten.
                si = si.Clone();
                var sortcolumns = si.SortingColumn.Split(';');
                foreach (var sortcolumn in sortcolumns)
                {
                    if (!sortcolumn.Contains("."))
                    {
                        si.SortingColumn = si.SortingColumn.Replace(sortcolumn, "Institution." + sortcolumn);
                    }
                }
            }
            PagedDataDto<Institution> x;
            List<Guid> geoUnitIds;
            List<Guid> dramerexTypeIds;
            string instName;
            IList<Common.Domain.DfValue> profileItems;
            // The base class fills the out values from the filter; x is replaced by the DAO result
            // below.
            PrepareParamsForSearch(search, pi, si, onlyusers, out x, out geoUnitIds, out dramerexTypeIds, out instName, out profileItems);
            var currentLocation = ManageContactDetailService.GetActiveTg(null);
            var currentCycle = Guid.Empty;
            if(currentLocation != null){
                if (currentLocation.PeriodId.HasValue) {
                    currentCycle = currentLocation.PeriodId.Value;
                    
                } else if (Cycles.ET.GetCurrent() != null) {
                    currentCycle = Cycles.ET.GetCurrent().Id;
                }
            }
            else{
                if (Cycles.ET.GetCurrent() != null) {
                    currentCycle = Cycles.ET.GetCurrent().Id;
                }
            }
            // The period id is always sent, even when it is Guid.Empty.
            Dictionary<string, object> param= new Dictionary<string, object> {{"periodid", currentCycle}};
            if (search.LastVisitFrom != null)
            {
                // Days are counted back from today and cut to midnight, e.g. LastVisitFrom 30
                // gives the start of the date 30 days ago.
                var lvf = DateTime.Now.AddDays(-search.LastVisitFrom.Value).Date;
                param.Add("lastvisitdatefrom", lvf);
            }
            if (search.LastVisitTo != null)
            {
                var lvt = DateTime.Now.AddDays(-search.LastVisitTo.Value).Date;
                param.Add("lastvisitdateto", lvt);
            }
            if (search.ProfileFilter != null)
            {
                param.Add("pfexpr", search.ProfileFilter);
            }
            if (search.ProfileFilterTransient != null)
            {
                // When both a stored and a transient profile filter exist, they are joined under
                // one AND node so both must hold.
                if (param.ContainsKey("pfexpr"))
                {
                    var fnode = FlatNodeBuilder.Create().MultipleAnd();
                    fnode.Add(search.ProfileFilter).Add(search.ProfileFilterTransient);
                    param["pfexpr"] = fnode;
                }
                else
                {
                    param.Add("pfexpr", search.ProfileFilterTransient);
                }
            }
            // User tags reach the DAO only when FilterByTags is set; otherwise null is passed.
            x = InstitutionDao.SearchInstitutionWithPaging(search.Name, geoUnitIds, dramerexTypeIds, pi, si, SecurityService.CurrentUser.Id, profileItems, search.TgItemId, search.TargetGroupOnly, instName, param, false, search.PersonId, search.SearchTextInInstitutionExtIds, search.SearchTextInCustomerCodes, (search .FilterByTags)? search.UserTags:null, search.InstitutionAnnouncementSearch);
            // TotalItems comes from the DAO result so paging still covers every match, not just
            // the mapped page.
            return new PagedDataDto<InstitutionSimpleDto>(x.CurrentData.Select(CreateListDto).ToList(), x.TotalItems);
        }
        /// <summary>
        /// Maps one institution row to a list DTO with counters, address, type and optional profile
        /// values.
        /// </summary>
        private InstitutionSimpleDto CreateListDto(Institution x)
        {
            var dto = ActivityCountersHelper.CreateInstitutionWithCountersDto(x);
            dto.Address = AddressExt.CreateDto(x.Address);
            dto.InstitutionType = x.InstitutionType == null ? null : DramerexTypeExt.CreateDto(x.InstitutionType);
            // List rows describe institutions, not workplaces, so no workplace id is set.
            dto.WorkplaceId = null;
            var customInstProfileId = (SearchSettingsProvider.Settings as SearchSettings)?.CustomInstProfileId;
            // The custom profile is read only when the settings give a non-empty id.
            if (customInstProfileId != null && customInstProfileId != Guid.Empty)
            {
                dto.CustomProfile = DFService.GetValue(customInstProfileId, x.Id).FirstOrDefault();
            }
            var dsfServiceProfileId = (SearchSettingsProvider.Settings as SearchSettings)?.ProfileIdForAdvancedLastVisitLevelInstitution;
            if (dsfServiceProfileId != null)
            {
                // Holds the first profile value for the institution, or null when the profile has
                // none.
                dto.DaysFromLastVisitGroup = DFService.GetValue(dsfServiceProfileId, x.Id).FirstOrDefault()?.Value;
            }
            return dto;
        }
    }
}
