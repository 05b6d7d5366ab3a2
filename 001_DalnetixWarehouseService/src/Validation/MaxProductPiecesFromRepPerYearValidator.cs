/*
 * For stock-out, sums every item amount across all products per target over the calendar year of
 * the transfer or create date in the current warehouse. It adds this transaction's items and fails
 * when the total exceeds MaxAmount; with no current warehouse it passes.
 */
using System;
using System.Linq;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Contract.ET;
using Spring.Expressions;
using Spring.Validation;

namespace Dalnetix.Warehouse.Service.Validation
{
  public class MaxProductPiecesFromRepPerYearValidator : BaseSimpleValidator
  {
    public IMaintainWarehouseService WarehouseService { get; set; }

    public int MaxAmount { get; set; }

    protected override bool Validate(object objectToValidate)
    {
      TransactionEntryDto trn = objectToValidate as TransactionEntryDto;
      var year = (trn.TransferDate == null) ? trn.CreateDate.Year : trn.TransferDate.GetValueOrDefault().Year;
      DateTime dff = new DateTime(year, 1, 1);
      // The range ends at midnight of 31 December.
      DateTime dft = new DateTime(year, 12, 31);
      var targetIds = trn.Targets.Select(x => x.Id);

      if (trn.Operation == OperationTypes.StockOut)
      {
        var warehouse = WarehouseService.GetCurrentWarehouse();
        if (warehouse == null)
          return true;
        // get all transactions for given product in dates and chech if quantity for any exceed the limit
        var args = new TransactionSearchFilterDto() { DateFrom = dff, DateTo = dft, WarehouseId = warehouse.Id, PopulateAmount = true };
        var order = new Core.Dto.SortingInfoDto("CreateDate", Core.Dto.SortDirection.Ascending);
        var page = new Core.Dto.PagingInfoDto() { PageIndex = 0, PageSize = 0 };
        foreach (var targetId in targetIds)
        {
          args.TargetId = targetId;
          var trns = WarehouseService.SearchTransaction(args, page, order).CurrentData;

          // The total restarts for each target, so targets are limited separately.
          decimal totalamnt = 0;
          foreach (var t in trns)
          {
            // A new transaction with an empty Id counts every found transaction; a saved one skips
            // itself, since its items are added below.
            if (trn.Id == Guid.Empty || trn.Id != t.Id)
            {
              totalamnt += t.Items.Sum(x => x.Amount.GetValueOrDefault());
            }
          }
          totalamnt += trn.Items.Sum(x => x.Amount.GetValueOrDefault());
          // Example: MaxAmount 20, 15 found plus 6 here gives 21, which fails; the cast drops any
          // fraction first.
          if ((int)totalamnt > MaxAmount)
            return false;
        }
      }
      return true;
    }
  }
}
