/*
 * Maps the PLANNER_SETTINGS group onto typed properties: boolean switches, start and end times for
 * morning, afternoon and list time ranges, and two integers. Writable properties go through
 * GetValue-style helpers and SetValue on a private key constant. The e-mail strings and the last
 * few flags are read-only and use inline key strings. Only MultiDoubleVisitMaxActivities alters
 * the stored value on read; everything else comes back exactly as the base class helper returns
 * it.
 */
using System;
using System.ComponentModel;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class PlannerModuleSetting : ModuleSettingVO
    {
        /// <summary>
        /// These key strings back the writable properties and are passed unchanged to the Get and
        /// Set helpers. Editing a string's text points its property at a different stored entry.
        /// </summary>
        private const string ExtendedExportKey = "extended-export";
        private const string ShowNewExpenseOnKZKey = "show-new-expense-button-on-contact-report";
        private const string MultiDoubleVisitGenerateKZKey = "multi-double-visit-generate-contact-report";
        private const string ActivityTimeRangeTimeMorningStartKey = "activity-time-range-morning-start";
        private const string ActivityTimeRangeTimeMorningEndKey = "activity-time-range-morning-end";
        private const string ActivityTimeRangeTimeAfternoonStartKey = "activity-time-range-afternoon-start";
        private const string ActivityTimeRangeTimeAfternoonEndKey = "activity-time-range-afternoon-end";
        private const string ActivityTimeRangeTimeListStartKey = "activity-time-range-list-start";
        private const string ActivityTimeRangeTimeListEndKey = "activity-time-range-list-end";
        private const string ActivityTimeRangeTimeListIntervalInMinutesKey = "activity-time-range-list-interval-in-minutes";
        private const string ShowUpdateRequestsInPlannerKey = "show-update-requests-in-planner";
        private const string MultiDoubleVisitMaxActivitiesKey = "multi-double-visit-max-activities";
        private const string MultiDoubleVisitHideGeoUnitsKey = "multi-double-visit-hide-geo-units";
        private const string ShowCatchmentOnKZKey = "show-catchment-on-contact-report";
        private const string DisplayActivityPickerOnDragDropKey = "display-activity-picker-on-drag-drop";
        private const string HideDeactivatedUsersInPlannerVassalsKey = "hide-deactivated-users-in-planner-vassals";

        public override string SettingsKey
        {
            get { return "PLANNER_SETTINGS"; }
        }

        [DisplayName("Extended export")]
        [Description("Allows week and month export to excel for himself and subordinates")]
        public bool ExtendedExport
        {
            get { return GetBoolValue(ExtendedExportKey); }
            set { SetValue(ExtendedExportKey, value); }
        }

        public bool ShowNewExpenseOnKZ
        {
            get { return GetBoolValue(ShowNewExpenseOnKZKey); }
            set { SetValue(ShowNewExpenseOnKZKey, value); }
        }

        [DisplayName("MultiDoubleVisit Generate KZ")]
        [Description("Allows create one contact report during generating multi double visit and clone this report to all generated activities.")]
        public bool MultiDoubleVisitGenerateKZ
        {
            get { return GetBoolValue(MultiDoubleVisitGenerateKZKey); }
            set { SetValue(MultiDoubleVisitGenerateKZKey, value); }
        }
      
        /// <summary>
        /// The six time-range properties form start/end pairs stored under separate keys. This
        /// class neither compares a start with its end nor relates the pairs to each other, so
        /// callers receive the values without any ordering check.
        /// </summary>
        public DateTime ActivityTimeRangeTimeMorningStart
        {
            get { return GetDateTimeValue(ActivityTimeRangeTimeMorningStartKey); }
            set { SetValue(ActivityTimeRangeTimeMorningStartKey, value); }
        }
        public DateTime ActivityTimeRangeTimeMorningEnd
        {
            get { return GetDateTimeValue(ActivityTimeRangeTimeMorningEndKey); }
            set { SetValue(ActivityTimeRangeTimeMorningEndKey, value); }
        }

        public DateTime ActivityTimeRangeTimeAfternoonStart
        {
            get { return GetDateTimeValue(ActivityTimeRangeTimeAfternoonStartKey); }
            set { SetValue(ActivityTimeRangeTimeAfternoonStartKey, value); }
        }
        public DateTime ActivityTimeRangeTimeAfternoonEnd
        {
            get { return GetDateTimeValue(ActivityTimeRangeTimeAfternoonEndKey); }
            set { SetValue(ActivityTimeRangeTimeAfternoonEndKey, value); }
        }

        public DateTime ActivityTimeRangeTimeListStart
        {
            get { return GetDateTimeValue(ActivityTimeRangeTimeListStartKey); }
            set { SetValue(ActivityTimeRangeTimeListStartKey, value); }
        }
        public DateTime ActivityTimeRangeTimeListEnd
        {
            get { return GetDateTimeValue(ActivityTimeRangeTimeListEndKey); }
            set { SetValue(ActivityTimeRangeTimeListEndKey, value); }
        }
        /// <summary>
        /// Returned exactly as GetIntValue yields it, with no floor, so a zero or negative interval
        /// reaches callers unchanged. MultiDoubleVisitMaxActivities, by contrast, does apply a
        /// floor.
        /// </summary>
        public int ActivityTimeRangeTimeListIntervalInMinutes
        {
            get { return GetIntValue(ActivityTimeRangeTimeListIntervalInMinutesKey); }
            set { SetValue(ActivityTimeRangeTimeListIntervalInMinutesKey, value); }
        }

        public bool ShowUpdateRequestsInPlanner
        {
            get { return GetBoolValue(ShowUpdateRequestsInPlannerKey); }
            set { SetValue(ShowUpdateRequestsInPlannerKey, value); }
        }

        /// <summary>
        /// Zero or negative stored values read as 10, so stored 25 reads 25 while stored 0 or -1
        /// reads 10. The setter stores what it is given, so writing 0 still reads back as 10.
        /// </summary>
        public int MultiDoubleVisitMaxActivities
        {
            get
            {
                int mult = GetIntValue(MultiDoubleVisitMaxActivitiesKey);
                return mult <= 0 ? 10 : mult;
            }
            set { SetValue(MultiDoubleVisitMaxActivitiesKey, value); }
        }

        public bool MultiDoubleVisitHideGeoUnits
        {
            get { return GetBoolValue(MultiDoubleVisitHideGeoUnitsKey); }
            set { SetValue(MultiDoubleVisitHideGeoUnitsKey, value); }
        }

        public bool ShowCatchmentOnKZ
        {
            get { return GetBoolValue(ShowCatchmentOnKZKey); }
            set { SetValue(ShowCatchmentOnKZKey, value); }
        }

        public bool DisplayActivityPickerOnDragDrop
        {
            get { return GetBoolValue(DisplayActivityPickerOnDragDropKey); }
            set { SetValue(DisplayActivityPickerOnDragDropKey, value); }
        }

        public bool HideDeactivatedUsersInPlannerVassals
        {
            get { return GetBoolValue(HideDeactivatedUsersInPlannerVassalsKey); }
            set { SetValue(HideDeactivatedUsersInPlannerVassalsKey, value); }
        }

        /// <summary>
        /// These are read-only strings returned as GetValue gives them, with no splitting or
        /// validation. Test and live addresses sit under separate keys, and this class does not
        /// choose between them.
        /// </summary>
        public string EmailSendToTest { get { return GetValue("email-send-to-test"); } }
        public string EmailSendToLive { get { return GetValue("email-send-to-live"); } }
        /// <summary>
        /// These read-only flags use inline key strings rather than constants. With no setter, they
        /// can only be changed in stored data.
        /// </summary>
        public bool ShowPzsCodes { get { return GetBoolValue("show-pzs"); } }
        public bool Hide_ShowOnlySubRepsButton_InPlannerVassals { get { return GetBoolValue("hide-show-only-sub-reps-button-in-planner-vassals"); } }

        /// <summary>
        /// Also read-only and read with GetBoolValue, so its result follows that helper's handling
        /// of a missing key.
        /// </summary>
        public bool CloseDay_ShowLoggedTime { get { return GetBoolValue("close-day-show-logged-time"); } }
    }
}
