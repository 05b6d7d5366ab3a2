/*
 * Fails a transaction whose transfer date is after today's local date; because only dates are
 * compared, a transfer later today still passes.
 */
using System;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.Warehouse.Service.Validation
{
    public class TrnFutureDateValidator : BaseSimpleValidator    {


        protected override bool Validate(object objectToValidate)
        {
            var trn = objectToValidate as TransactionEntryDto;

           
            if (trn.TransferDate.Value.Date > DateTime.Today.Date)
            {
                return false;
            }

            return true;
        }
    }
}
