/*
 * Exposes search module settings as typed properties over the base settings XML. Most are boolean
 * flags with matching getters and setters under constant keys. ActivityConflicts is parsed from
 * XML into ActivityConflictSetting objects once, on first access, and then served from a cached
 * field. HiddenToolbarButtons round-trips a key list. ActivityConflictSetting is a plain holder
 * for one conflict rule's activity key and day window.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class SearchModuleSetting : ModuleSettingVO
    {

        #region data fields

        private const string ShowRCICOKey = "show-RC-ICO";
        private const string ShowSpecializationsKey = "show-specializations";
        private const string ActivityConflictsKey = "activity-conflicts";
        private const string HiddenToolbarButtonsKey = "hidden-toolbar-button-keys";
        /// <summary>
        /// Same role as the other key constants despite lacking the Key suffix; both
        /// ShowDistributorInstitutionCode accessors use it.
        /// </summary>
        private const string ShowDistrInstCode = "show-DistrInstCode";
        private const string ShowIDNO1_0010Key = "show-IDNO1_0010";
        private const string ShowIDNO1_0012Key = "show-IDNO1_0012";
        private const string ShowIDNO2_0012Key = "show-IDNO2_0012";
        private const string ShowIncludeInactiveAddressesKey = "show-IncludeInactiveAddresses";
        private const string ShowMessagesTabKey = "show-Messages-tab";

        public override string SettingsKey { get { return "SEARCH_SETTINGS"; } }

        [System.ComponentModel.DisplayName("Show Message Tab")]
        [System.ComponentModel.Description("Determines if Messages tab is visible for institution search.")]
        public bool ShowMessagesTab
        {
            get { return GetBoolValue(ShowMessagesTabKey); }
            set { SetValue(ShowMessagesTabKey, value); }
        }


        [System.ComponentModel.DisplayName("Show Distributor Institution Code")]
        [System.ComponentModel.Description("Indicates if Show Distributor Institution Code (PZS) field is visible in the main search.")]
        public bool ShowDistributorInstitutionCode
        {
            get { return GetBoolValue(ShowDistrInstCode); }
            set { SetValue(ShowDistrInstCode, value); }
        }

        [System.ComponentModel.DisplayName("Show RC/ICO")]
        [System.ComponentModel.Description("Indicates if Show RC/ICO field is visible in the main search.")]
        public bool ShowRCICO
        {
            get { return GetBoolValue(ShowRCICOKey); }
            set { SetValue(ShowRCICOKey, value); }
        }

        public bool ShowIDNO1_0010
        {
            get { return GetBoolValue(ShowIDNO1_0010Key); }
            set { SetValue(ShowIDNO1_0010Key, value); }
        }

        public bool ShowIDNO1_0012
        {
            get { return GetBoolValue(ShowIDNO1_0012Key); }
            set { SetValue(ShowIDNO1_0012Key, value); }
        }
        public bool ShowIDNO2_0012
        {
            get { return GetBoolValue(ShowIDNO2_0012Key); }
            set { SetValue(ShowIDNO2_0012Key, value); }
        }
        
        public bool ShowIncludeInactiveAddresses
        {
            get { return GetBoolValue(ShowIncludeInactiveAddressesKey); }
            set { SetValue(ShowIncludeInactiveAddressesKey, value); }
        }

        [System.ComponentModel.DisplayName("Show Specializations panel")]
        [System.ComponentModel.Description("Indicates if  Specializations panel is visible in the main search.")]
        public bool ShowSpecializations
        {
            get { return GetBoolValue(ShowSpecializationsKey); }
            set { SetValue(ShowSpecializationsKey, value); }
        }

        /// <summary>
        /// Cache for ActivityConflicts; it stays null until the first get and is never reset, so
        /// later changes to the XML are not seen by this instance.
        /// </summary>
        private List<ActivityConflictSetting> _ActivityConflicts;

        public List<string> HiddenToolbarButtons
        {
            // Returns a new list; changes to it are stored only when the list is assigned back
            // through the setter.
            get { return GetKeyListValue(HiddenToolbarButtonsKey).ToList(); }
            set { SetListValue(HiddenToolbarButtonsKey, value); }
        }

        public List<welvolor.dalnetix.Core.Values.ModuleSettings.ActivityConflictSetting> ActivityConflicts
        {
            get
            {
                if (_ActivityConflicts == null)
                {
                    // A missing "activity-conflicts" element yields an empty, cached list rather
                    // than null.
                    var root = Data.Root.Element(ActivityConflictsKey);
                    _ActivityConflicts = root == null ? new List<ActivityConflictSetting>()
                                             : root.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(
                                                 keyEl => new ActivityConflictSetting(
                                                                 keyEl.Attributes().Any(p=>p.Name=="type-key") ? keyEl.Attribute("type-key").Value : "",
                                                                 keyEl.Attributes().Any(p=>p.Name=="days-before") && !string.IsNullOrEmpty(keyEl.Attribute("days-before").Value) ? Int32.Parse(keyEl.Attribute("days-before").Value, CultureInfo.InvariantCulture) : 0,
                                                                 keyEl.Attributes().Any(p=>p.Name=="days-after") && !string.IsNullOrEmpty(keyEl.Attribute("days-after").Value) ? Int32.Parse(keyEl.Attribute("days-after").Value, CultureInfo.InvariantCulture) : 0
                                                ))
                                             .ToList();
                }

                return _ActivityConflicts;
            }
        }

        #endregion //data fields
    }

    /// <summary>
    /// One activity conflict rule: an activity type key plus how many days before and after count
    /// as a conflict.
    /// </summary>
    public class ActivityConflictSetting
    {
        public ActivityConflictSetting(string actKey, int before, int after)
        {
            this.ActivityTypeKey = actKey;
            this.DaysBefore = before;
            this.DaysAfter = after;
        }

        public string ActivityTypeKey { get; set; }
        public int DaysBefore { get; set; }
        public int DaysAfter { get; set; }
    }
}
