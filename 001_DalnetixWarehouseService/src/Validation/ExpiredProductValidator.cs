/*
 * Rejects a stock-in or stock-out transaction when any item with a positive amount expires before
 * the transaction date plus a configured number of months, chosen by whether it goes to an
 * institution or a person; all other operations pass.
 */
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Spring.Validation;
using Dalnetix.Warehouse.Service.Contract.ET;
using System;

namespace Dalnetix.Warehouse.Service.Validation
{
  public class ExpiredProductValidator : BaseSimpleValidator
  {
    public int MonthsToExpireForPersons { get; set; }
    public int MonthsToExpireForInstitution { get; set; }

    protected override bool Validate(object objectToValidate)
    {
      int monthsToExpire;
      TransactionEntryDto trn = objectToValidate as TransactionEntryDto;
      // TransferDate wins when set, otherwise CreateDate is the reference date.
      DateTime trndate = (trn.TransferDate == null) ? trn.CreateDate : trn.TransferDate.GetValueOrDefault();
      if (trn.Operation == OperationTypes.StockIn
          || trn.Operation == OperationTypes.StockOut)
      {
        // Any other transaction type keeps zero months, so only items already expired at the
        // reference date fail.
        monthsToExpire = 0;
        if (trn.Type == TransactionType.ToInstitution)
          monthsToExpire = MonthsToExpireForInstitution;
        else if (trn.Type == TransactionType.ToPerson)
          monthsToExpire = MonthsToExpireForPersons;

        // Example: reference date 10 March, six months for persons, an item of 2 pieces expiring 1
        // August fails because August is before 10 September.
        if (trn.Items.Any(i => i.ExpirationDate.HasValue &&
                i.ExpirationDate.Value < trndate.AddMonths(monthsToExpire) &&
                i.Amount.HasValue && i.Amount.Value > 0m))
          return false;
        else
          return true;
      }
      else
        return true;
    }
  }
}
