/*
 * Holds settings per user and setting name in a dictionary table. The composite key ignores case
 * in the name part, and one shared instance is resolved lazily from the service locator.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using System;
using System.Threading;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class UserSettingsKey
    {
        public UserSettingsKey(Guid userid, string key)
        {
            UserId = userid;
            Key = key;
        }

        public Guid UserId { get; set; }
        public string Key { get; set; }
        /// <summary>
        /// Names match case-insensitively under the current culture, so (user, "Theme") and (user,
        /// "THEME") address one entry. Two null names also count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is UserSettingsKey other))
                return false;

            return UserId.Equals(other.UserId) &&
                   String.Equals(Key, other.Key, StringComparison.CurrentCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            // A null Key hashes as empty text. The name uses the same comparer as Equals, so keys
            // that compare equal also hash alike.
            return UserId.GetHashCode() + StringComparer.CurrentCultureIgnoreCase.GetHashCode(Key ?? string.Empty);
        }
    }

    public class UserSettings : AbstractDictionaryTable<UserSettingsKey, SettingDto>
    {
        private static UserSettings _tet;

        public static UserSettings ET
        {
            get
            {
                // Under a race the factory may run more than once, but only one instance is
                // published to the field.
                LazyInitializer.EnsureInitialized(ref _tet, () => { return Locator.Get<UserSettings>(); });
                return _tet;
            }
        }

        static UserSettings()
        {
            // StaticInitialize does nothing. Calling it from outside forces this type's static
            // setup to run first.
            StaticInitialize();
        }

        public static void StaticInitialize() { }
    }
}
