/*
 * Typed view over the tracking-diary module settings, kept in the base ModuleSettingVO under
 * string keys and grouped by the SettingsKey value. Each property reads or writes through the base
 * GetValue, SetValue, GetBoolValue, GetIntValue, GetKeyListValue and SetListValue helpers with a
 * fixed key, so the keys here must match the ones in stored settings. The DisplayName and
 * Description attributes label the editable properties for component-model consumers such as a
 * property grid.
 */
using welvolor.dalnetix.Core.Values;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace dalnetix.Core.Values.Tracking

{
    public class TrackingDiaryModuleSetting : ModuleSettingVO
    {
        public override string SettingsKey
        {
            get
            {
                return "TRACKINGDIARY_SETTINGS";
            }
        }

        #region private consts

        /// <summary>
        /// These are the setting keys. Changing any of them stops the matching property from seeing
        /// values saved under the old key.
        /// </summary>
        private const string _NavigationFormatForTrackingDiary = "navigation-format";
        private const string _NavigationFormatForTrackingDiaryShort = "navigation-format-short";
        private const string _NavigationFormatForTrackingDiarySeparator = "navigation-format-separator";
        private const string _NavigationFormatForTrackingDiaryShortSeparator = "navigation-format-short-separator";
        private const string _NavigationFormatForTrackingDiary_IgnoreSameAddresses = "navigation-format-ignore-same-address";
        private const string _CarExpenseList = "car-related-expense-type-list";
        private const string SendEmailAfterManualCloseKey = "send-email-after-manual-close";
        private const string SendEmailAfterManualClose_TemplateNameKey = "send-email-after-manual-close-template-name";
        private const string SendEmailAfterManualClose_AdditionalEmailsKey = "send-email-after-manual-close-additional-emails";
        private const string SendEmailAfterManualClose_AdditionalEmailsTestKey = "send-email-after-manual-close-additional-emails-test";

        #endregion private consts

        /// <summary>
        /// The four navigation-format settings are plain strings passed through unchanged, with no
        /// parsing or default applied here.
        /// </summary>
        [DisplayName("Navigation Format For TrackingDiary")]
        [Description("Defines format, in which locations of daily activities are built.")]
        public string NavigationFormatForTrackingDiary
        {
            get { return GetValue(_NavigationFormatForTrackingDiary); }
            set { SetValue(_NavigationFormatForTrackingDiary, value); }
        }

        [DisplayName("Navigation Format For Tracking Diary Shorted")]
        [Description("Defines format, in which locations of daily activities are built - short version when adding more locations.")]
        public string NavigationFormatForTrackingDiaryShort
        {
            get { return GetValue(_NavigationFormatForTrackingDiaryShort); }
            set { SetValue(_NavigationFormatForTrackingDiaryShort, value); }
        }

        [DisplayName("Navigation Format For Tracking Diary Separator")]
        [Description("Defines separator, which is used in building locations of daily activities")]
        public string NavigationFormatForTrackingDiarySeparator
        {
            get { return GetValue(_NavigationFormatForTrackingDiarySeparator); }
            set { SetValue(_NavigationFormatForTrackingDiarySeparator, value); }
        }

        [DisplayName("Navigation Format For Tracking Diary Separator Short")]
        [Description("Defines separator, which is used in building locations of daily activities, when adding more streets under one city")]
        public string NavigationFormatForTrackingDiaryShortSeparator
        {
            get { return GetValue(_NavigationFormatForTrackingDiaryShortSeparator); }
            set { SetValue(_NavigationFormatForTrackingDiaryShortSeparator, value); }
        }

        [DisplayName("Navigation Format For Tracking Diary - Ignore the same address")]
        [Description("Defines if points should be skipped it the exact same address as before is exported ")]
        public bool NavigationFormatForTrackingDiary_IgnoreSameAddresses
        {
            get
            {
                // A missing value reads as false. Otherwise bool.Parse accepts only true or false,
                // ignoring case and surrounding whitespace, and throws FormatException on anything
                // else.
                var rt = GetValue(_NavigationFormatForTrackingDiary_IgnoreSameAddresses);
                return rt == null ? false : bool.Parse(rt);
            }
            set { SetValue(_NavigationFormatForTrackingDiary_IgnoreSameAddresses, value); }
        }

        [DisplayName("Car related expense type list")]
        [Description("List of expense type keys, which are related to car and for which a ExpenseEntryDetailCAR should be displayed in ED")]
        public List<string> CarExpensesList
        {
            get
            {
                // ToList builds a new list on every read, so adding to or removing from the
                // returned list changes nothing stored. To keep changes, assign a whole list to
                // the setter.
                return GetKeyListValue(_CarExpenseList).ToList();
            }
            set
            {
                SetListValue(_CarExpenseList, value);
            }
        }

        /// <summary>
        /// The read-only settings from here on use literal keys instead of constants and have no
        /// setters, so this class only reads them.
        /// </summary>
        public int KmWarnBeforeRequiredService
        {
            get => GetIntValue("km-warn-before-required-service");
        }

        public bool IsPositiveTankVolumeRequired
        {
            get => GetBoolValue("ui-positive-tank-end-volume");
        }
        public string DefaultTabKey 
        {
            get => GetValue("ui-default-tab-key");
        }
        
        /// <summary>
        /// The manual-close e-mail settings are a flag, extra recipients, a separate test recipient
        /// list and a template name, all read-only.
        /// </summary>
        public bool SendEmailAfterManualClose { get => GetBoolValue(SendEmailAfterManualCloseKey); }
        public string SendEmailAfterManualClose_AdditionalEmails { get => GetValue(SendEmailAfterManualClose_AdditionalEmailsKey); }
        public string SendEmailAfterManualClose_AdditionalEmails_Test { get => GetValue(SendEmailAfterManualClose_AdditionalEmailsTestKey); }
        public string SendEmailAfterManualClose_TemplateName { get => GetValue(SendEmailAfterManualClose_TemplateNameKey); }
    }
}
