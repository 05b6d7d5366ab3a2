/*
 * Search criteria for diary entries, where every criterion is nullable, plus two flags asking for
 * targets and cost centers to be loaded.
 */
using System;

namespace Dalnetix.ExpenseDiary.Service.Contract.Dto
{
    public class ExpenseDiarySearchFilterDto
    {
        public ExpenseDiarySearchFilterDto() { }
        /// <summary>
        /// Sets only the date range and owner, leaving PeriodId and TargetId null and both load
        /// flags false.
        /// </summary>
        public ExpenseDiarySearchFilterDto(DateTime? from, DateTime? to, Guid owner)
        {
            DateFrom = from;
            DateTo = to;
            OwnerId = owner;
        }
        public Guid? OwnerId { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public Guid? PeriodId { get; set; }

        public Guid? TargetId { get; set; }

        public bool LoadTargets { get; set; }

        public bool LoadCostCenters { get; set; }
    }
}
