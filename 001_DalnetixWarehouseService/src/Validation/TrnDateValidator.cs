/*
 * Fails a transaction whose transfer date falls on a day the calendar service reports as closed
 * for the warehouse owner. Operations with immediate processing, and transactions already finished
 * or rejected, pass without a calendar lookup.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.Warehouse.Service.Validation
{
    public class TrnDateValidator : BaseSimpleValidator
    {
        public ICalendarService CalendarService { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            var trn = objectToValidate as TransactionEntryDto;

            if (trn.Operation.ImmediateProcessing)
            {
                return true;
            }

            if (trn.Status == TransactionStatus.Finished || trn.Status == TransactionStatus.Rejected)
            {
                return true;
            }

            // Only the date part of the transfer date is passed, so the lookup is made per
            // calendar day.
            var day = CalendarService.GetDaySummary(trn.TransferDate.Value.Date, trn.Warehouse.OwnerId, false, false);
            return !day.IsClosed;
        }
    }
}
