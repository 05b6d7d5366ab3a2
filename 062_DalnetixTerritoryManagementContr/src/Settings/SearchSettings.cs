/*
 * Carries search configuration on top of BasicSearchSettings: last-visit levels, category and
 * institution-type colors, extra list-row settings, filter-tab visibility and per-org-unit
 * disabled-by-default flags. LastVisitLevel describes one day range with its category and group
 * code, and InstitutionColor pairs an institution type with a color.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.TerritoryManagement.Contract.Settings
{
    public class SearchSettings : BasicSearchSettings
    {
        /// <summary>
        /// Only these three lists are created here, so callers can add to them without null checks;
        /// InstitutionColors and both disabled-by-default lists stay null until assigned.
        /// </summary>
        public SearchSettings()
        {
            LastVisitLevels = new List<LastVisitLevel>();
            AdvancedLastVisitLevels = new List<LastVisitLevel>();
            AddToMTAllowedActivityTypes = new List<string>();
        }

        public bool SearchByLastVisit { get; set; }

        public IList<LastVisitLevel> LastVisitLevels { get; set; }

        public List<LastVisitLevel> AdvancedLastVisitLevels { get; set; }

        public Guid? ProfileIdForAdvancedLastVisitLevelPerson { get; set; }

        public Guid? ProfileIdForAdvancedLastVisitLevelInstitution { get; set; }

        public string Category0Color { get; set; }

        public string Category1Color { get; set; }

        public string Category2Color { get; set; }

        /// <summary>
        /// Stays null unless assigned, because the constructor does not create it.
        /// </summary>
        public IList<InstitutionColor> InstitutionColors { get; set; }

        public string AdditionalListRowForPersons { get; set; }

        public string AdditionalListRowForInstitutions { get; set; }

        public string Additional2ListRowForPersons { get; set; }

        public string Additional2ListRowForInstitutions { get; set; }

        public string SecAddListRowForPersons { get; set; }

        public string SecAddListRowForInstitutions { get; set; }

        public Guid CustomInstProfileId { get; set; }

        public Guid CustomPersProfileId { get; set; }

        /// <summary>
        /// Person - or Institution
        /// </summary>
        public string InitialFilterTab { get; set; }

        public bool PersonFilterTabVisible { get; set; }

        public bool InstitutionFilterTabVisible { get; set; }

        /// <summary>
        /// Read by EvaluateForUser: a Guid.Empty key holds the default value and org-unit keys hold
        /// per-unit values; while this list is null, that evaluation returns false.
        /// </summary>
        public List<KeyValuePair<Guid, bool>> PersonDisabledByDefault { get; set; }

        /// <summary>
        /// Uses the same key scheme as PersonDisabledByDefault, applied to institutions.
        /// </summary>
        public List<KeyValuePair<Guid, bool>> InstitutionDisabledByDefault { get; set; }

        public bool UseDefaultSearchConfig { get; set; }

        public bool SearchTextInInstExtId { get; set; }

        public bool SearchTextInCustomerCodes { get; set; }

        public IList<string> AddToMTAllowedActivityTypes { get; set; }

        public bool ShowDistance { get; set; }
    }

    /// <summary>
    /// One day-range band for last visits; both bounds are nullable, so a missing From or To leaves
    /// that side of the range unset.
    /// </summary>
    public class LastVisitLevel
    {
        /// <summary>
        /// 0, 1 or 2
        /// </summary>
        public byte Category { get; set; }

        /// <summary>
        /// Lower value, in days
        /// </summary>
        public int? From { get; set; }

        /// <summary>
        /// Upper value, in days
        /// </summary>
        public int? To { get; set; }

        /// <summary>
        /// LastVisitGroup Code
        /// </summary>
        public string LastVisitGroup { get; set; }

        public string CustomerType { get; set; }
    }

    public class InstitutionColor
    {
        public string InstitutionType { get; set; }

        public string Color { get; set; }
    }
}
