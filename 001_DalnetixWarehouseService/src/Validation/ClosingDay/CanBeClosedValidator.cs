/*
 * Holds two day-closing validators. CanBeClosedValidator only exposes the configured limits and
 * refuses to validate. TrnStateValidator checks every incoming transaction of the current
 * warehouse, from the day after the last closed day up to the day being closed. It passes only if
 * each of them is in a final state, as judged against the states still available to it.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Spring.Validation;
using Dalnetix.Warehouse.Service.Settings;

namespace Dalnetix.Warehouse.Service.Validation.ClosingDay
{
    public class CanBeClosedValidator : BaseSimpleValidator
    {
        public IMaintainWarehouseService MaintainWarehouseService { get; set; }
        public IWarehouseTransactionDao WarehouseTransactionDao { get; set; }
        public WarehouseSettingsProvider SettingsProvider { get; set; }

        // Maximum limit per transaction
        public decimal? MaxPerTransaction
        {
            // Read from SettingsProvider on every access, so SettingsProvider must be injected
            // before use.
            get { return SettingsProvider.Settings.MaxPerTransaction; }
        }

        // Max limit per year
        public decimal? MaxPerYear
        {
            get { return SettingsProvider.Settings.MaxPerYear; }
        }

        [System.Obsolete]
        protected override bool Validate(object objectToValidate)
        {
            // This validator doesn't work anymore
            throw new System.NotSupportedException();
        }
    }

    public class TrnStateValidator : BaseSimpleValidator
    {
        public IMaintainWarehouseService MaintainWarehouseService { get; set; }
        public Dalnetix.ActivityCR.Service.Contract.ICalendarService CalendarService { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            // A non-DaySummaryDto input gives null here and then throws when DateTo is built.
            var dto = objectToValidate as DaySummaryDto;
            var ok = true;
            var loatestClosedDay = CalendarService.GetLastClosedDay();
            var wh = MaintainWarehouseService.GetCurrentWarehouse();
            if (wh == null)
                return true;
            var filter = new TransactionSearchFilterDto
            {
                DateFrom = loatestClosedDay.Day.AddDays(1),
                DateTo = dto.Day.Date,
                TargetId = wh.Id,
                Type = TransactionType.ToWarehouse
            };
            var paging = new PagingInfoDto
            {
                PageIndex = 0,
                PageSize = 0
            };
            var sorting = new SortingInfoDto("CreateDate", Dalnetix.Core.Dto.SortDirection.Ascending);
            var transactions = MaintainWarehouseService.SearchTransaction(filter, paging, sorting).CurrentData;
            foreach(var trn in transactions)
            {
                // Stops at the first transaction the helper rejects. With no transactions in the
                // range, the result stays true.
                ok &= TrnStateValidatorHelper.CheckFinalStatus(trn, MaintainWarehouseService.GetAvailableStates(trn.Id, null));
                if (!ok)
                    break;
            }
            return ok;
        }
    }
}
