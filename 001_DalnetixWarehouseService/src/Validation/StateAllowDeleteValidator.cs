/*
 * Allows deletion only when the transaction's status is New; every other status fails the check.
 */
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.Warehouse.Service.Validation
{
    public class StateAllowDeleteValidator : BaseSimpleValidator
    {
        public IMaintainWarehouseService MaintainWarehouseService { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            var trn = objectToValidate as TransactionEntryDto;
            if (trn.Status == TransactionStatus.New)
            {

                return true;
            }

            return false;
        }
    }
}
