/*
 * Checks stock-out transactions against MaxAmount per product. Each product's total fails if it is
 * over the limit in this transaction alone, or once added to that product's amounts in other
 * transactions from the same source warehouse for any target within the Since–To range. Since and
 * To are expressions evaluated on the transaction; a missing one means 1970-01-01 or
 * DateTime.MaxValue.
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
  public class MaxProductPiecesFromRepPerDateRangeValidator : BaseSimpleValidator
  {
    public IMaintainWarehouseService WarehouseService { get; set; }

    public int MaxAmount { get; set; }

    public IExpression Since { get; set; }

    public IExpression To { get; set; }

    protected override bool Validate(object objectToValidate)
    {
      TransactionEntryDto trn = objectToValidate as TransactionEntryDto;
      DateTime since = Since == null ? new DateTime(1970, 1, 1) : (DateTime)Since.GetValue(objectToValidate);
      DateTime to = To == null ? DateTime.MaxValue : (DateTime)To.GetValue(objectToValidate);
      var targetIds = trn.Targets.Select(x => x.Id);

      if (trn.Operation == OperationTypes.StockOut)
      {
        // first chech is amount of prudct in each item less then MaxAmount
        var tmp = trn.Items.GroupBy(i => i.ProductId).ToDictionary(g => g.Key, g => g.Sum(i => i.Amount.GetValueOrDefault()));
        // Items for the same product are summed first, so duplicate lines count together.
        if (tmp.Any(c => c.Value > MaxAmount))
        {
          return false;
        }
        // get all transactions for given product in dates and chech if quantity exceed the limit
        var args = new TransactionSearchFilterDto() {DateFrom = since, DateTo = to, WarehouseId = trn.SrcWarehousId, PopulateAmount = true};
        var order = new Core.Dto.SortingInfoDto("CreateDate", Core.Dto.SortDirection.Ascending);
        var page = new Core.Dto.PagingInfoDto() {PageIndex = 0, PageSize = 0};
        // One filter object is reused, with only TargetId changing per target.
        foreach (var targetId in targetIds)
        {
          args.TargetId = targetId;
          // The transaction itself is excluded by Id because its amounts are already added through
          // the per-product sums.
          var trns = WarehouseService.SearchTransaction(args, page, order).CurrentData
              .Where(t => t.Id != trn.Id);
          // Example: MaxAmount 10, this transaction 4 of a product, earlier transactions 7 of it
          // gives 11, which fails.
          if (tmp.Any(c => trns.SelectMany(t => t.Items).Where(i => i.ProductId == c.Key).Sum(i => i.Amount.GetValueOrDefault()) + c.Value > MaxAmount))
            return false;
        }
      }
      return true;
    }
  }
}
