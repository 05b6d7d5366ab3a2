/*
 * Reuses the base different-product bonus parsing and then replaces ChainProfileId with a fixed
 * GUID, so whatever value the base parser set is never kept.
 */
namespace Dalnetix.TransferOrder.Common.WebClient
{
    using System;
    using Dalnetix.Common.Domain;

    public class CyroraSkProductBonusSettingsProvider : DifferentProductBonusSettingsProvider
    {
        #region Overriden methods
        public override DifferentProductBonusSettings ParseSettings(ModuleSetting ms)
        {
            DifferentProductBonusSettings parsed = base.ParseSettings(ms);
            parsed.ChainProfileId = new Guid("94B8F07A-61FB-4A5E-B20A-D9A9F7D78E56");

            return parsed;
        }
        #endregion Overriden methods
    }
}
