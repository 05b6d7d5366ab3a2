/*
 * System settings table keyed by each entry's Key, with static shortcuts for named settings. Some
 * shortcuts return the setting object itself and cache it once the lookup yields non-null. Others
 * turn the setting's Value into a flag and cache the flag on the first read, whether it is true or
 * false. These getters never refresh either kind, so a change to the underlying data after the
 * first read is not seen through them.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class SysInfoTable : ObjectWithIdEnumerationTable<SysInfoTable, SysInfoDto>
    {
        private static SysInfoDto _SEARCH_COLLATE;
        private static SysInfoDto _PLANNER_CHECK_CR_COMPLETE;
        private static SysInfoDto _DATA_TERITORY;
        private static SysInfoDto _TIMEZONE;
        private static SysInfoDto _USE_TIMEZONE;
        private static SysInfoDto _MONITOR_BE_CHANGES;
        private static SysInfoDto _DOWNER_CHECK;
        /// <summary>
        /// These are nullable so that null can mean not yet read; once a flag holds true or false,
        /// its lookup never runs again.
        /// </summary>
        private static bool? _ORDER_CHANGELOG;
        private static bool? _GDPR_VALIDATION;
        private static bool? _LOCALIZATION_ENABLED;
        private static bool? _PASSIVE_LOGOUT_ENABLED;
        private static SysInfoDto _PASSIVE_LOGOUT_TIMEOUT;

        public static SysInfoDto SEARCH_COLLATE
        {
            get
            {
                // Object shortcuts cache only a non-null result; a missing setting is looked up
                // again on every read.
                if (_SEARCH_COLLATE == null)
                    _SEARCH_COLLATE = ET["SEARCH_COLLATE"];
                return _SEARCH_COLLATE;
            }
        }

        public static SysInfoDto PLANNER_CHECK_CR_COMPLETE
        {
            get
            {
                if (_PLANNER_CHECK_CR_COMPLETE == null)
                    _PLANNER_CHECK_CR_COMPLETE = ET["PLANNER_CHECK_CR_COMPLETE"];
                return _PLANNER_CHECK_CR_COMPLETE;
            }
        }

        public static SysInfoDto DATA_TERITORY
        {
            get
            {
                if (_DATA_TERITORY == null)
                    _DATA_TERITORY = ET["DATA_TERITORY"];
                return _DATA_TERITORY;
            }
        }

        public static SysInfoDto TIMEZONE
        {
            get
            {
                if (_TIMEZONE == null)
                    _TIMEZONE = ET["TIMEZONE"];
                return _TIMEZONE;
            }
        }

        public static SysInfoDto USE_TIMEZONE
        {
            get
            {
                if (_USE_TIMEZONE == null)
                    _USE_TIMEZONE = ET["USE_TIMEZONE"];
                return _USE_TIMEZONE;
            }
        }

        public static SysInfoDto MONITOR_BE_CHANGES
        {
            get
            {
                if (_MONITOR_BE_CHANGES == null)
                    _MONITOR_BE_CHANGES = ET["MONITOR_BE_CHANGES"];
                return _MONITOR_BE_CHANGES;
            }
        }

        public static SysInfoDto DOWNER_CHECK
        {
            get
            {
                if (_DOWNER_CHECK == null)
                    _DOWNER_CHECK = ET["DOWNER_CHECK"];
                return _DOWNER_CHECK;
            }
        }

        public static bool ORDER_CHANGELOG
        {
            get
            {
                if (_ORDER_CHANGELOG == null)
                {
                    // Only the exact string "1" gives true. "0", "true", " 1" or a null entry
                    // (through ?.) all give false, and that false is cached like true.
                    _ORDER_CHANGELOG = ET["ORDER_CHANGELOG"]?.Value == "1";
                }
                return _ORDER_CHANGELOG.Value;
            }
        }

        public static bool GDPR_VALIDATION
        {
            get
            {
                if (_GDPR_VALIDATION == null)
                    _GDPR_VALIDATION = ET["GDPR_VALIDATION"]?.Value == "1";
                return _GDPR_VALIDATION.Value;
            }
        }

        public static bool PASSIVE_LOGOUT_ENABLED
        {
            get
            {
                if (_PASSIVE_LOGOUT_ENABLED == null)
                    _PASSIVE_LOGOUT_ENABLED = ET["PASSIVE_LOGOUT_ENABLED"]?.Value == "1";
                return _PASSIVE_LOGOUT_ENABLED.Value;
            }
        }

        public static SysInfoDto PASSIVE_LOGOUT_TIMEOUT
        {
            get
            {
                // The timeout comes back as the raw setting object; its Value is not parsed here.
                if (_PASSIVE_LOGOUT_TIMEOUT == null)
                    _PASSIVE_LOGOUT_TIMEOUT = ET["PASSIVE_LOGOUT_TIMEOUT"];
                return _PASSIVE_LOGOUT_TIMEOUT;
            }
        }

        public static bool LOCALIZATION_ENABLED
        {
            get
            {
                if (_LOCALIZATION_ENABLED == null)
                    _LOCALIZATION_ENABLED = ET["LOCALIZATION_ENABLED"]?.Value == "1";
                return _LOCALIZATION_ENABLED.Value;
            }
        }

        /// <summary>
        /// Members are keyed by Key, the same codes the shortcuts pass to ET.
        /// </summary>
        protected override string GetMemberKey(SysInfoDto member)
        {
            return member.Key;
        }
    }
}
