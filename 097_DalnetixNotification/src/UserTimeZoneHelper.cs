/*
 * Reads and writes a per-user string setting stored under SettingsKey, used here as the user's
 * time zone. A null key means the current user. A read that finds no record returns
 * DefaultSettings, and stores it only when it is non-empty. With no default configured, no record
 * is written, and every read returns the current default again.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.UserSettings;
using System;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Notification
{
    public class UserTimeZoneHelper : AbstractUserSettingsProvider<string, Guid>, IUserTimeZoneHelper
    {
        public ISecurityService SecurityService { get; set; }

        public string DefaultSettings { get; set; }

        public override string GetDefaultSettings(Guid? userid)
        {
            return DefaultSettings;
        }

        [Transaction]
        public override string GetSettings(Guid? key)
        {
            key ??= SecurityService.CurrentUser.Id;
            SettingDto dbKey = Dalnetix.Common.Service.Contract.ET.UserSettings.ET[new UserSettingsKey(key.Value, SettingsKey)];
            if (dbKey != null)
            {
                return dbKey.Value;
            }
            var defaultValue = GetDefaultSettings(key);

            if (!string.IsNullOrEmpty(defaultValue))
            {
                // Skipping empty defaults keeps the store free of empty records for users who
                // never set a time zone.
                SetSettings(key, defaultValue);
            }

            return defaultValue;
        }

        [Transaction]
        public override void SetSettings(Guid? key, string settings)
        {
            key ??= SecurityService.CurrentUser.Id;
            UserSettingsKey dbKey = new UserSettingsKey(key.Value, SettingsKey);
            // The target-typed new creates a SettingDto with Owner and Key when no record exists
            // yet.
            var dbValue = Dalnetix.Common.Service.Contract.ET.UserSettings.ET[dbKey] ?? new()
            {
                Owner = key.Value,
                Key = SettingsKey
            };

            // Value is set the same way on new and existing records before the indexer writes the
            // record back.
            dbValue.Value = settings;
            Dalnetix.Common.Service.Contract.ET.UserSettings.ET[dbKey] = dbValue;
        }
    }
}
