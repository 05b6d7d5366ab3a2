/*
 * Reads and writes a per-user string setting stored under SettingsKey, used here as the user's
 * culture. A null key means the current user. A read that finds no record stores DefaultSettings
 * for that user and returns it, so the first read persists the default. Reads and writes each run
 * in a transaction.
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
    public class UserCultureHelper : AbstractUserSettingsProvider<string, Guid>, IUserCultureHelper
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
            // The default is saved even when it is null or empty, so later reads find a record
            // instead of reapplying DefaultSettings.
            SetSettings(key, defaultValue);
            return defaultValue;
        }

        [Transaction]
        public override void SetSettings(Guid? key, string settings)
        {
            key ??= SecurityService.CurrentUser.Id;
            UserSettingsKey dbKey = new UserSettingsKey(key.Value, SettingsKey);
            SettingDto dbValue = Dalnetix.Common.Service.Contract.ET.UserSettings.ET[dbKey];

            if (dbValue == null)
            {
                // A new record needs Owner and Key set; an existing one only gets its Value
                // replaced.
                dbValue = new SettingDto { Owner = key.Value, Key = SettingsKey, Value = settings };
            }
            else
            {
                dbValue.Value = settings;
            }
            // Assigning through the store indexer is what writes the record back.
            Dalnetix.Common.Service.Contract.ET.UserSettings.ET[dbKey] = dbValue;
        }
    }
}
