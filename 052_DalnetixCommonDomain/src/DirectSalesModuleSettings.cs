/*
 * Wraps a generic ModuleSetting stored under the MOBILE_DIRECTSALES_SETTINGS key and exposes three
 * of its entries as typed properties, each looked up on every read through the base class helpers.
 */
using System.Collections;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// SettingsKey: MOBILE_DIRECTSALES_SETTINGS
    /// </summary>
    public class DirectSalesModuleSettings : ModuleSetting
    {
        #region ModuleSettings key names
        private const string activityTypesForCustomerPrefetchKey = "activity-types-for-customer-prefetch";
        private const string periodTypeForPlansKey = "period-type-for-plans";
        private const string MonthsBeforeExpirationKey = "months-before-expiration";

        #endregion


        public override string SettingsKey => "MOBILE_DIRECTSALES_SETTINGS";


        /// <summary>
        /// Reuses ms.Data rather than loading anything, so these getters read the same entries; a
        /// null ms throws.
        /// </summary>
        public DirectSalesModuleSettings(ModuleSetting ms)
        {
            Data = ms.Data;
        }

        public IEnumerable<string> ActivityTypesForCustomerPrefetch => GetKeyListValue(activityTypesForCustomerPrefetchKey);
        public string PeriodTypeForPlans => GetValue(periodTypeForPlansKey);
        public int MonthsBeforeExpiration => GetIntValue(MonthsBeforeExpirationKey);



    }
}
