/*
 * Returns a module setting's XML data in string form, or an empty string when the setting has no
 * data.
 */
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Business.Settings
{
    public class StringSettingsProvider : BaseSettingsProvider<string>
    {
        public override string ParseSettings(ModuleSetting ms)
        {
            if (ms.Data == null)
            {
                return string.Empty;
            }

            return ms.Data.ToString();
        }
    }
}
