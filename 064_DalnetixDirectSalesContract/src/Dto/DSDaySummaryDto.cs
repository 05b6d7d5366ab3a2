/*
 * Shapes a day's sales summary. Each DSInstitutionDaySummaryDto holds one DSDaySummaryDto per
 * product group, and each of those pairs a target with actual sales and per-product items. Both
 * constructors create empty lists, so callers can add entries at once.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.DirectSales.Contract.Dto
{
    public class DSDaySummaryDto
    {
        public DSDaySummaryDto()
        {
            ActualSalesItems = new List<DSDaySummaryItemDto>();
        }

        public int DailyTarget { get; set; }
        public int ActualSales { get; set; }
        public int RemainingSale
        {
            get
            {
                // The result is clamped at zero once sales pass the target: a target of 10 with 4
                // sold gives 6, but with 12 sold it gives 0, not -2.
                var remaining = DailyTarget - ActualSales;
                return remaining < 0 ? 0 : remaining;
            }
        }

        public Guid ProductGroupId { get; set; }
        public string ProductGroupName { get; set; }

        public IList<DSDaySummaryItemDto> ActualSalesItems { get; set; }
    }

    public class DSInstitutionDaySummaryDto
    {
        public DSInstitutionDaySummaryDto()
        {
            DaySummaryForInstitution = new List<DSDaySummaryDto>();
        }

        public DateTime Date { get; set; }
        public Guid InstitutionId { get; set; }
        public string InstitutionName { get; set; }

        public IList<DSDaySummaryDto> DaySummaryForInstitution { get; set; }
    }
}
