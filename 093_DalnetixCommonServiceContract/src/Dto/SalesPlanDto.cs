/*
 * A sales plan entry with amount, optional cost, currency and percentage. It is tied to an
 * institution, optional product group, period, geo unit, type and user.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class SalesPlanDto : ObjectWithIdDto
    {
        /// <summary>
        /// Both counters start at 0, the same value an int has without this constructor.
        /// </summary>
        public SalesPlanDto()
        {
            Amount = 0;
            Percentage = 0;
        }

        public int Amount { get; set; }
        public Nullable<decimal> Cost { get; set; }
        public InstitutionDto Institution { get; set; }
        public Nullable<Guid> ProductGroupId { get; set; }
        public string ProductGroupName { get; set; }
        public PeriodDto Period { get; set; }
        public GeoUnitDto GeoUnit { get; set; }
        public string Currency { get; set; }
        public DramerexTypeDto Type { get; set; }
        public Guid UserId { get; set; }
        public int Percentage { get; set; }
    }
}
