/*
 * Exposes the client program's application settings as typed, read-only properties over the
 * key-value store inherited from ModuleSettingVO. Each property reads its key again on every
 * access through GetValue, GetBoolValue, GetIntValue or GetKeyListValue, so nothing is cached here
 * and a changed store is seen on the next read. A few properties add their own fallback when the
 * raw string is missing, and those fallback rules differ from one another.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    /// <summary>
    /// Application setting for client program
    /// </summary>
    public class ApplicationModuleSetting : ModuleSettingVO
    {
        /// <summary>
        /// Group name this subclass reports through the overridden SettingsKey property.
        /// </summary>
        public override string SettingsKey { get { return "APPLICATION_SETTING"; } }

        #region public Properties

        /// <summary>
        /// Key strings below mix camelCase, kebab-case and PascalCase, so a new property must copy
        /// the stored key exactly as written.
        /// </summary>
        public string AppCulture
        {
            get { return GetValue("appCulture"); }
        }

        public bool HideSplash
        {
            get { return GetBoolValue("hideSplash"); }
        }

        public string WebCredentialsPasswordEncrypted
        {
            get { return GetValue("wsCredentialPasswordEnc"); }
        }

        public string SynchronizerUrl
        {
            get { return GetValue("synchronizerUrl"); }
        }

        public string StyleLibraryFile
        {
            get { return GetValue("styleLibraryFile"); }
        }

        public IEnumerable<string> ResourceFolders
        {
            get { return GetKeyListValue("resourceFolders"); }
        }

        public string ReportsFolder
        {
            get { return GetValue("reportsFolder"); }
        }

        public string PivotTableTemplateFolder
        {
            get { return GetValue("PivotTableTemplateFolder"); }
        }

        public string PivotTableTemplateDataSheet
        {
            get { return GetValue("PivotTableTemplateDataSheet"); }
        }

        public string PivotTableTemplatePivotTableSheet
        {
            get { return GetValue("PivotTableTemplatePivotTableSheet"); }
        }

        public string StatusAviFile
        {
            get { return GetValue("statusAviFile"); }
        }

        public bool HideNotificationArea
        {
            get { return GetBoolValue("hide-notification-area"); }
        }

        public bool CopyExportsIntoHiddenFolder
        {
            get { return GetBoolValue("copy-exports-into-hidden-folder"); }
        }

        public string CopyExportsIntoHiddenFolderPath
        {
            get { return GetValue("copy-exports-into-hidden-folder-path"); }
        }

        public bool IncludeSeedIntoExportedFile
        {
            get { return GetBoolValue("include-seed-into-exported-file"); }
        }

        public bool UpdateRequestsUseSpringValidations
        {
            get { return GetBoolValue("update-requests-use-spring-validations"); }
        }

        public string  AppInfoProviderConfig
        {
            get
            {
                // The built-in provider XML is used when the key is absent or empty, so a blank
                // entry never yields an empty configuration string.
                var appinfoP = GetValue("appinfo-provider");
                if (string.IsNullOrEmpty(appinfoP))
                {
                    appinfoP = "<appinfo><providers><add name=\"info\" type=\"welvolor.dalnetix.Client.Win.Base.Services.AppInfoProvider, dalnetix.Client.Win.Base.Services\" /></providers></appinfo>";
                }
                return appinfoP;
            }
        }

        public string MobileWebLive
        {
            get { return GetValue("mobile-web-live"); }
        }

        public string MobileWebTest
        {
            get { return GetValue("mobile-web-test"); }
        }

        public string DatetFormatString
        {
            get { return GetValue("datetime-format-string"); }
        }

        public bool HtmlDashboard
        {
            get => GetBoolValue("html-dashboard");
        }       
        
        public bool UseClmDemoForm
        {
            get => GetBoolValue("use-clm-demo-form");
        }

        public bool? UseExtendedImageLists
        {
            get
            {
                // Three states: a null or whitespace raw value gives null, so callers can tell
                // "not set" apart from an explicit false; anything else goes through GetBoolValue.
                return string.IsNullOrWhiteSpace(GetValue("use-extended-image-lists")) ? null
                   : GetBoolValue("use-extended-image-lists");
            }

        }

        public bool ModifyCyclePlanWhenEditingTG
        {
            get
            {
                // A blank or whitespace value gives false before GetBoolValue is asked, so an
                // unset key always reads as false whatever that helper does with blank input.
                return string.IsNullOrWhiteSpace(GetValue("modify-cycle-plan-when-editing-target-group")) ? false : GetBoolValue("modify-cycle-plan-when-editing-target-group");
            }

        }

        public bool UseFinanceMenu
        {
            get
            {
                // Same blank-means-false rule as ModifyCyclePlanWhenEditingTG.
                return string.IsNullOrWhiteSpace(GetValue("use-finance-menu")) ? false : GetBoolValue("use-finance-menu");
            }
        }
        public List<string> LoadAssemblies
        {
            get
            {
                // ToList builds a new list on each read, so adding to or removing from the
                // returned list does not change the stored setting.
                return GetKeyListValue("load-assemblies").ToList();
            }
        }

        public string Icon
        {
            get { return GetValue("icon"); }
        }
        public bool PackageMigration
        {
            get => GetBoolValue("packageMigration");
        }

        public bool VersionUpdate_DisableSkipOption
        {
            get => GetBoolValue("version-update-disable-skip-option");
        }

        public bool FilterByTags
        {
            get => GetBoolValue("filter-by-tags");
        }
        public int MaxTreeSelectorDisplayItems
        {
            get => GetIntValue("max-tree-selector-display-items");
        }

        public string AddressMapProvider
        {
            // Only a null result falls back to "Google"; an empty or whitespace string is returned
            // unchanged, unlike the IsNullOrEmpty checks above.
            get => GetValue("address-map-provider") ?? "Google";
        }
        #endregion
    }
}
