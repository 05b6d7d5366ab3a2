/*
 * Holds module settings: prefetch activity types, plan period type and months before expiration.
 */
using System.Collections.Generic;

namespace Dalnetix.DirectSales.Contract.Settings
{
    public class DirectSalesSettingsDto
    {
        public IList<string> ActivityTypesForCustomerPrefetch { get; set; }

        public string PeriodTypeForPlans { get; set; }

        public int MonthsBeforeExpiration { get; set; }

        public DirectSalesSettingsDto()
        {
            // Starts empty, so readers never meet a null list unless one is assigned.
            ActivityTypesForCustomerPrefetch = new List<string>();
        }
    }
}
