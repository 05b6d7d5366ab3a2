/*
 * Builds CustomerEditSettings from a module setting by reading one key per flag. Edit permissions
 * come from GetBoolValue. The contact-hours flag is parsed directly and defaults to true when its
 * key has no value.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.TerritoryManagement.Contract.Settings;

using Dalnetix.Common.Domain;

namespace Dalnetix.TerritoryManagement.Settings
{
    public class CustomerEditSettingsProvider : BaseSettingsProvider<CustomerEditSettings>
    {
        /// <summary>
        /// These strings must match the keys stored in the module setting, because each flag is
        /// read by its key.
        /// </summary>
        private const string AllowEditPhoneWork1Key = "allow-edit-phone-work1";
        private const string AllowEditPhoneCellKey = "allow-edit-phone-cell";
        private const string AllowEditEmailWorkKey = "allow-edit-email-work";
        private const string AllowEditEmailHomeKey = "allow-edit-email-home";
        private const string AllowEditAddressLine1Key = "allow-edit-address-line1";
        private const string AllowEditZipKey = "allow-edit-zip";
        private const string AllowEditCityKey = "allow-edit-city";
        private const string ShowContactHoursKey = "show-contact-hours";
        private const string AllowEditIcoKey = "allow-edit-ico";
        private const string AllowEditDicKey = "allow-edit-dic";
        public override CustomerEditSettings ParseSettings(ModuleSetting ms)
        {
            var settings = new CustomerEditSettings();
            settings.AllowEditPhoneWork1 = ms.GetBoolValue(AllowEditPhoneWork1Key);
            settings.AllowEditPhoneCell = ms.GetBoolValue(AllowEditPhoneCellKey);
            settings.AllowEditEmailWork = ms.GetBoolValue(AllowEditEmailWorkKey);
            settings.AllowEditEmailHome = ms.GetBoolValue(AllowEditEmailHomeKey);
            settings.AllowEditAddressLine1 = ms.GetBoolValue(AllowEditAddressLine1Key);
            settings.AllowEditZip = ms.GetBoolValue(AllowEditZipKey);
            settings.AllowEditCity = ms.GetBoolValue(AllowEditCityKey);
            settings.AllowEditIco = ms.GetBoolValue(AllowEditIcoKey);
            settings.AllowEditDic = ms.GetBoolValue(AllowEditDicKey);
            // A missing value means contact hours are shown. bool.Parse accepts only "true" or
            // "false", ignoring case and surrounding whitespace, and throws FormatException for
            // any other non-null text.
            if (ms.GetValue(ShowContactHoursKey) != null)
                settings.ShowContactHours = bool.Parse(ms.GetValue(ShowContactHoursKey));
            else
                settings.ShowContactHours = true;
            return settings;
        }
    }
}
