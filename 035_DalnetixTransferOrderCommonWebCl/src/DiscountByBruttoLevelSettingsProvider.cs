/*
 * Returns only the brutto-level discounts of a module setting. It fills a throwaway
 * DiscountByLevelSettings through DiscountByLevelSettingsProvider.ParseDiscountByBruttoLevel and
 * keeps just its DiscountByBruttoLevels, so both providers read that XML group the same way.
 */
using System.Collections.Generic;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.ModuleSettings;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class DiscountByBruttoLevelSettingsProvider : BaseSettingsProvider<IEnumerable<DiscountByBruttoLevel>>
    {
        #region ISettingsProvider<IEnumerable<DiscountByBruttoLevel>> Members

        public override IEnumerable<DiscountByBruttoLevel> ParseSettings(ModuleSetting ms)
        {
            var root = ms.Data.Root;
            var tempModuleSetting = new DiscountByLevelSettings();

            DiscountByLevelSettingsProvider.ParseDiscountByBruttoLevel(root, tempModuleSetting);

            return tempModuleSetting.DiscountByBruttoLevels;
        }

        #endregion
    }
}
