/*
 * A saved search setup: a person filter and an institution filter, each with an enable flag, plus
 * Id, Name, Description and TypeId from SearchConfigBase. The base fields can be copied from
 * another config or reset. EnsureDefaults replaces null filters and null nested lists in place, so
 * later code can walk them without null checks. The default constructor builds both filters and
 * enables both searches; the other constructor stores the filters as given.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class SearchCriteriaDto : Dalnetix.Common.Service.Contract.Settings.SearchConfigBase
    {
        public SearchCriteriaDto()
        {
            this.PersonFilter = new Dalnetix.Common.Service.Contract.Dto.PersonSearchFilterDto();
            this.InstitutionFilter = new Dalnetix.Common.Service.Contract.Dto.InstitutionSearchFilterDto();
            this.PersonSearchEnabled = true;
            this.InstitutionSearchEnabled = true;
        }

        /// <summary>
        /// Leaves PersonSearchEnabled and InstitutionSearchEnabled false and stores ps and iss even
        /// when they are null. Call EnsureDefaults before reading nested members.
        /// </summary>
        public SearchCriteriaDto(PersonSearchFilterDto ps, InstitutionSearchFilterDto iss)
        {
            this.PersonFilter = ps;
            this.InstitutionFilter = iss;
        }


        /// <summary>
        /// Copies only Id, Name, Description and TypeId; the filters and flags stay as they are. A
        /// null cfg throws NullReferenceException.
        /// </summary>
        public void PopulateBaseSearchConfig(SearchConfigBase cfg)
        {
            this.Id = cfg.Id;
            this.Name = cfg.Name;
            this.Description = cfg.Description;
            this.TypeId = cfg.TypeId;
        }

        /// <summary>
        /// Resets the same four fields, ids to Guid.Empty and texts to null, and leaves the filters
        /// untouched.
        /// </summary>
        public void ClearBaseSearchConfig()
        {
            this.Id = Guid.Empty;
            this.Name = null;
            this.Description = null;
            this.TypeId = Guid.Empty;
        }
        public void EnsureDefaults()
        {
            // Safeguard default include settings in case the settings come from elsewhere and do not already have properly default settings

            if (PersonFilter == null) PersonFilter = new PersonSearchFilterDto();

            // Safe to dereference only because the check above has already replaced a null
            // PersonFilter.
            if (PersonFilter.Types == null) PersonFilter.Types = new List<Guid>();
            if (PersonFilter.GeoUnit == null) PersonFilter.GeoUnit = new List<Guid>();
            if (PersonFilter.Specializations == null) PersonFilter.Specializations = new List<Guid>();
            if (PersonFilter.Profiles == null) PersonFilter.Profiles = new List<DFItemValueDto>();

            // Gender becomes an empty string rather than staying null.
            if (PersonFilter.Gender == null) PersonFilter.Gender = "";

            // Created first, so the next line can read SelectedAnnouncementIds through it.
            if (PersonFilter.PersonAnnouncementSearch == null) PersonFilter.PersonAnnouncementSearch = new CustomerAnnouncementSearchDto();
            if (PersonFilter.PersonAnnouncementSearch.SelectedAnnouncementIds == null) PersonFilter.PersonAnnouncementSearch.SelectedAnnouncementIds = new List<Guid>();

            // Non-null values are kept everywhere, so calling EnsureDefaults twice changes nothing
            // the second time.
            if (InstitutionFilter == null) InstitutionFilter = new InstitutionSearchFilterDto();

            if (InstitutionFilter.Types == null) InstitutionFilter.Types = new List<Guid>();
            if (InstitutionFilter.GeoUnit == null) InstitutionFilter.GeoUnit = new List<Guid>();
            if (InstitutionFilter.Profiles == null) InstitutionFilter.Profiles = new List<DFItemValueDto>();

            // Same order as on the person side: the announcement search must exist before its id
            // list is checked.
            if (InstitutionFilter.InstitutionAnnouncementSearch == null) InstitutionFilter.InstitutionAnnouncementSearch = new InstitutionAnnouncementSearchDto();
            if (InstitutionFilter.InstitutionAnnouncementSearch.SelectedAnnouncementIds == null) InstitutionFilter.InstitutionAnnouncementSearch.SelectedAnnouncementIds = new List<Guid>();
        }

        [DataMember]
        public bool PersonSearchEnabled { get; set; }
        [DataMember]
        public bool InstitutionSearchEnabled { get; set; }

        [DataMember]
        public PersonSearchFilterDto PersonFilter { get; set; }

        [DataMember]
        public InstitutionSearchFilterDto InstitutionFilter { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
        [DataMember]
        public bool IsDefault { get; set; }
    }
}
