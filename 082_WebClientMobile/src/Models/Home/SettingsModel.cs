/*
 * Collects the settings the client needs in one object: activity and operation types, warehouse
 * start-up data, order module and planner settings, select lists for person, institution, title,
 * geography, expense, payment, theme and search options, calendar data such as non-working days
 * and holidays, display toggles, logging and location options, and timeout and logout values.
 * Option lists are SelectListItem sequences, while ids of default or special types are plain Guids
 * that read as Guid.Empty when not set. The class has no behaviour, so every value comes from
 * whoever fills it.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Models.Home
{
    public class SettingsModel
    {
        public IList<ActivityTypeDetailDto> ActivityTypes { get; set; }
        public IEnumerable<SelectListItem> OperationTypes { get; set; }
        /// <summary>
        /// Uses the shared WhInitDto for warehouse operation Ids; WarehouseEnabled further down is
        /// a separate flag that this class does not tie to it.
        /// </summary>
        public WebClient.Mobile.Common.Models.Home.WhInitDto Warehouse { get; set; }
        public IEnumerable<SelectListItem> OrderTypes { get; set; }
        public Guid PersonVisit { get; set; }
        public Guid InstitutionVisit { get; set; }
        public Guid DefaultActivityType { get; set; }
        public Guid PersonStockOut { get; set; }
        /// <summary>
        /// A set of activity type ids; unlike the single Guid fields around it, it is null until
        /// assigned.
        /// </summary>
        public IEnumerable<Guid> ActivityWithCr { get; set; }
        public Guid InstitutionStockOut { get; set; }
        public String PersonType { get; set; }
        public IList<String> Roles { get; set; }

        /// <summary>
        /// OrderModuleSettings from the Models.Order namespace, carrying the order module flags.
        /// </summary>
        public WebClient.Mobile.Models.Order.OrderModuleSettings ToModuleSetting { get; set; }
        public PlannerSettingsDto PlannerSetting { get; set; }

        public IEnumerable<SelectListItem> UprPersonTypes { get; set; }
        public IEnumerable<SelectListItem> PositionTypes { get; set; }
        public IEnumerable<SelectListItem> Specializations { get; set; }
        public IEnumerable<SelectListItem> UprInstitutionTypes { get; set; }
        public IEnumerable<SelectListItem> TitlesBeforeName { get; set; }
        public IEnumerable<SelectListItem> TitlesAfterName { get; set; }
        public IEnumerable<SelectListItem> GeoUnitTypes { get; set; }
        public bool ClmFromWeb { get; set; }

        public TransferOrderDto DefaultTO { get; set; }

        public DaySummaryDto Fod { get; set; }
        public IList<DayOfWeek> NonWorkingDays { get; set; }
        /// <summary>
        /// Nullable, so null means no first day is set, unlike the plain Guid fields that fall back
        /// to Guid.Empty.
        /// </summary>
        public DayOfWeek? FirstDayOfWeek { get; set; }
        public IList<HolidayDto> StateHolidays { get; set; }
        public bool ShowIco { get; set; }
        public bool ShowDic { get; set; }
        public string AddressFormat { get; set; }
        public bool ShowBirthDate { get; set; }
        public bool ShowGender { get; set; }
        public bool ShowZipCode { get; set; }
        public IEnumerable<SelectListItem> ExpTypes { get; set; }
        public IEnumerable<SelectListItem> IncTypes { get; set; }
        public IEnumerable<SelectListItem> PaymentTypes { get; set; }
        public IEnumerable<SelectListItem> ThemeTypes { get; set; }
        public IEnumerable<SelectListItem> SearchListTypes { get; set; }
        public IEnumerable<SelectListItem> CostCenters { get; set; }
        public bool ForceDisableTGEdit { get; set; }
        public IEnumerable<SelectListItemWithValidDto> TargetGroups { get; set; }
        public bool LogDeviceTime { get; set; }
        public bool LogGPSCoordinates { get; set; }
        public CurrencyDto Currency { get; set; }
        public IEnumerable<SelectListItem> MotivationsTypes { get; set; }
        /// <summary>
        /// Carries a hash as text; nothing in this class computes or checks it.
        /// </summary>
        public string MD5Hash { get; set; }
        public bool LogGPSCoordinatesAutosave { get; set; }
        public bool UseActivityStateLog { get; set; }
        /// <summary>
        /// A plain int, so it reads as 0 when not set; its unit is not fixed in this class.
        /// </summary>
        public int RequestTimeout { get; set; }
        public bool WarehouseEnabled { get; set; }
        public bool ShowSupportSection { get; set; }
        /// <summary>
        /// Both location settings are nullable; null leaves each of them unset.
        /// </summary>
        public DalnetixLocationAccuracy? LocationMinAccuracy { get; set; }
        public int? LocationTimerInterval { get; set; }
        public Boolean AllowSelfUpdate { get; set; }

        public string Territory { get; set; }

        public bool UseTimezone { get; set; }

        public Boolean PassiveLogoutEnabled { get; set; }
        /// <summary>
        /// A nullable minute count next to the PassiveLogoutEnabled flag; this class does not
        /// require one when the other is set.
        /// </summary>
        public Int32? PassiveLogoutTimeoutMinutes { get; set; }
    }
}
