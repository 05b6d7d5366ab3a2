/*
 * Stores per-user search-list settings as JSON in the UserSettings entity table, keyed by owner
 * and SettingsKey. Both GetSettings and SetSettings use the current user's id when no key is
 * passed. Reading for a user with no stored row creates default settings and writes them through
 * SetSettings, so the first read also persists a row.
 */
using System;

using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;

using Dalnetix.Security.Service.Contract;

using Dalnetix.UserSettings;

using Newtonsoft.Json;

using Spring.Transaction.Interceptor;
using Spring.Util;

namespace Dalnetix.Common.Service.Settings
{
    public class SearchListSettingsProvider : AbstractUserSettingsProvider<SearchListSettings, Guid> , ISearchListSettingsProvider
    {
        public ISecurityService SecurityService { get; set; }

        public override SearchListSettings GetDefaultSettings(Guid? userid)
        {
            return new SearchListSettings();
        }

        [Transaction]
        public override SearchListSettings GetSettings(Guid? key)
        {
            if (!key.HasValue)
            {
                key = SecurityService.CurrentUser.Id;
            }

            var dbsetting = Dalnetix.Common.Service.Contract.ET.UserSettings.ET[new UserSettingsKey(key.Value, SettingsKey)];

            if (dbsetting != null)
            {
                return JsonConvert.DeserializeObject<SearchListSettings>(dbsetting.Value);
            }
            // Defaults are saved before being returned, so later reads for this user find the
            // stored row.
            var res = GetDefaultSettings(key);
            SetSettings(key, res);
            return res;

        }

        [Transaction]
        public override void SetSettings(Guid? key, SearchListSettings settings)
        {
            if (!key.HasValue)
            {
                key = SecurityService.CurrentUser.Id;
            }

            // Null settings throw here, after the key is resolved but before anything is
            // serialized or stored.
            AssertUtils.ArgumentNotNull(settings, "settings");

            var ser = JsonConvert.SerializeObject(settings);

            var sk = new UserSettingsKey(key.Value, SettingsKey);

            // An existing row gets only its Value replaced; otherwise a new SettingDto is built,
            // and either way it is assigned back through the indexer.
            var dbsetting = Dalnetix.Common.Service.Contract.ET.UserSettings.ET[sk];
            if (dbsetting == null)
            {
                dbsetting = new SettingDto() { Owner = key.Value, Key = SettingsKey, Value = ser };
            }
            else
            {
                dbsetting.Value = ser;
            }
            
            Dalnetix.Common.Service.Contract.ET.UserSettings.ET[sk] = dbsetting;
        }
    }
}
