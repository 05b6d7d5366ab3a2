/*
 * Checks that a stock-out transaction takes no more of each item than the source warehouse holds,
 * looking up current stock through the maintenance service. An unsaved transaction (empty Id)
 * compares every line with stock directly. A saved transaction is reloaded, and its stored lines
 * are paired with the incoming ones by IsSameItem. An incoming line with no stored match is
 * checked against stock alone. A matched line may use the current stock plus the amount its stored
 * line already holds. The first failing line returns false, and other operations pass.
 */
using System.Linq;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Contract.ET;
using Spring.Validation;

namespace Dalnetix.Warehouse.Service.Validation
{
    public class ProductStockLimitValidator : BaseSimpleValidator
    {
        public IMaintainWarehouseService MaintainWarehouseService { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            var trn = objectToValidate as TransactionEntryDto;

            if (trn.Operation == OperationTypes.StockOut)
            {
                // An empty Id marks a transaction that has not been stored yet, so there are no
                // stored lines to credit.
                if (trn.Id != System.Guid.Empty)
                {
                    // existing transaction is validated
                    var dbTransaction = MaintainWarehouseService.GetTransaction(trn.Id, true, false);
                    foreach (var ti in trn.Items)
                    {
                        // Because pairing needs product, batch, expiration date, SAP number and
                        // price to match, a line whose price or batch changed is treated as a new
                        // item and gets no credit for the stored line.
                        var dbti = dbTransaction.Items.FirstOrDefault(x => IsSameItem(x, ti));
                        if (dbti == null)
                        {
                            // new item is checked
                            var stockAmount = MaintainWarehouseService.GetWarehouseProductDetail(new WarehouseProductKeyDto(ti.ProductId, ti.ProductKey), trn.SrcWarehousId).Data.Amount;
                            // A line with a null amount does not fail this comparison.
                            if (stockAmount < ti.Amount)
                            {
                                return false;
                            }
                        }
                    }
                    foreach (var wti in dbTransaction.Items)
                    {
                        // both old item is checked with new amount
                        var ti = trn.Items.FirstOrDefault(x => IsSameItem(wti, x));
                        if (ti != null)
                        {
                            // A zero amount takes nothing from stock, so the stock lookup is
                            // skipped.
                            if (ti.Amount != 0)
                            {
                                var productStockAmount = MaintainWarehouseService
                                    .GetWarehouseProductDetail(new WarehouseProductKeyDto(wti.ProductId, wti.ProductKey), trn.SrcWarehousId)
                                    .Data.Amount;
                                // The stored line's amount is added to current stock. For example,
                                // stock 5 and a stored line of 3 give 8, so the edited line may
                                // ask for 8 but 9 fails.
                                var newAmount = productStockAmount+ wti.Amount;
                                if (ti.Amount > newAmount)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For an unsaved transaction, each line is compared with the stock of its
                    // product and key in the source warehouse.
                    foreach (var i in trn.Items)
                    {
                        var stockAmount = MaintainWarehouseService.GetWarehouseProductDetail(new WarehouseProductKeyDto(i.ProductId, i.ProductKey), trn.SrcWarehousId).Data.Amount;
                        if (stockAmount < i.Amount)
                        {
                            return false;
                        }
                    }
                }

            }
            return true;

        }

        /// <summary>
        /// The first argument is always the stored line; its product is read through Product.Id,
        /// while the incoming line uses ProductId. A null batch and an empty batch count as equal,
        /// and the same holds for the SAP number. Expiration dates are compared after ToUtcKind,
        /// and a missing date matches only another missing date.
        /// </summary>
        private static bool IsSameItem(TransactionItemDto dbItem, TransactionItemDto newItem)
        {
            if (dbItem.Product.Id == newItem.ProductId)
            {
                if ((string.IsNullOrEmpty(newItem.Batch) && string.IsNullOrEmpty(dbItem.Batch)) || dbItem.Batch == newItem.Batch)
                {
                    if (dbItem.ExpirationDate.HasValue == newItem.ExpirationDate.HasValue)
                    {
                        if (!newItem.ExpirationDate.HasValue || dbItem.ExpirationDate.Value.ToUtcKind() == newItem.ExpirationDate.Value.ToUtcKind())
                        {
                            if ((string.IsNullOrEmpty(newItem.SapNumber) && string.IsNullOrEmpty(dbItem.SapNumber))
                               || (dbItem.SapNumber == newItem.SapNumber))
                            {
                                return dbItem.Price == newItem.Price;
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
