using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Strongly typed mobile module settings for audit logging. Use for ChangeLogSettings
    /// </summary>
    public class ChangeLogModuleSetting : ModuleSetting
    {
        /// <summary>
        /// List of disabled BE object types
        /// </summary>
        public const string DisabledBetypeList = "disabled-betype-list";

        /// <summary>
        /// Key under which this module's settings are stored.
        /// </summary>
        public override string SettingsKey
        {
            // Must match the stored settings key, or the settings are not found.
            get { return "CHANGELOG_SETTINGS"; }
        }
        /// <summary>
        /// Takes only Data from the given settings; ms must not be null.
        /// </summary>
        public ChangeLogModuleSetting(ModuleSetting ms)
        {
            Data = ms.Data;
        }

        /// <summary>
        /// List of BE object types that can be disabled in change log
        /// </summary>
        public List<int> DisabledBeTypeLogList
        {
            // Each entry is parsed with int.Parse, so any value that is not a whole number throws
            // FormatException.
            get { return GetKeyListValue(DisabledBetypeList).Select(int.Parse).ToList();  }
        }

    }
}
