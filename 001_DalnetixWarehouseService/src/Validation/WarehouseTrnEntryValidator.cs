/*
 * Limits item amounts on stock-out transactions against a yearly cap and a per-transaction cap,
 * rewriting item.Amount in place. The year comes from TransferDate, or CreateDate when there is
 * none. For each target and each item, it sums that product's amounts in the year's transactions,
 * excluding this transaction, and adds what earlier items of this entry already used. It fails
 * when any nonzero item is capped to zero or below. Other operations pass unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Spring.Validation;
using Dalnetix.Warehouse.Service.Settings;

namespace Dalnetix.Warehouse.Service.Validation
{
    public class WarehouseTrnEntryValidator : BaseSimpleValidator
    {
        public IWarehouseTransactionDao WarehouseTransactionDao { get; set; }
        public WarehouseSettingsProvider SettingsProvider { get; set; }

        // Maximum limit per transaction
        public decimal? MaxPerTransaction {
            get { return SettingsProvider.Settings.MaxPerTransaction; }
        }

        // Max limit per year
        public decimal? MaxPerYear
        {
            get { return SettingsProvider.Settings.MaxPerYear; }
        }

        protected override bool Validate(object objectToValidate)
        {
            var dto = objectToValidate as TransactionEntryDto;
            // The window is January 1 through December 31 of the transfer year, or of the creation
            // year when no transfer date is set.
            var dateFrom = new DateTime((dto.TransferDate ?? dto.CreateDate).Year, 1, 1);
            var dateTo = new DateTime((dto.TransferDate ?? dto.CreateDate).Year, 12, 31);
            var ids = dto.Targets.Select(x => x.Id);
            var validationSuccessful = true;

            if (dto.Operation == Contract.ET.OperationTypes.StockOut)
            {
                foreach (var inWhId in ids)
                {
                    if (!validationSuccessful)
                        break;

                    // Reset for each target, so the limits are counted separately per target id.
                    var alreadyCounted = new Dictionary<Guid, decimal>();
                    foreach (var item in dto.Items)
                    {
                        if (!alreadyCounted.ContainsKey(item.ProductId))
                        {
                            alreadyCounted.Add(item.ProductId, 0);
                        }

                        var grouped = WarehouseTransactionDao.SearchWithPaging(dateFrom, dateTo,
                            inWhId, null, 0, 0, "CreateDate", SortDirection.Ascending, item.ProductId)
                            .CurrentData.GroupBy(x => x.Id).ToList();

                        decimal usedAmount = 0;
                        decimal itemAmount = 0;
                        foreach (var grp in grouped)
                        {
                            var me = grp.First(); 

                            foreach (var it in me.Items.Where(x => x.Product.Id == item.ProductId)) {
                                itemAmount = it.Amount.Value;
                                usedAmount += itemAmount;
                                // The stored copy of the transaction being validated is added and
                                // then taken off again, so re-validating a saved entry does not
                                // count against itself.
                                if (me.Id == dto.Id) {
                                    usedAmount -= itemAmount;
                                }
                            }
                        }

                        var amount = item.Amount;
                        // Zero amounts are neither capped nor able to fail.
                        if (amount != 0)
                        {
                            if (MaxPerYear != null)
                            {
                                // Example: MaxPerYear 100, used 70 and already counted 10 give val
                                // 20. With MaxPerTransaction 15 the amount becomes 15, and a
                                // request of 12 is then lowered back to 12 below.
                                if (usedAmount + alreadyCounted[item.ProductId] < (decimal)MaxPerYear)
                                {
                                    var val = (decimal) MaxPerYear - usedAmount - alreadyCounted[item.ProductId];

                                    if (MaxPerTransaction != null && val > (decimal) MaxPerTransaction)
                                    {
                                        item.Amount = (decimal) MaxPerTransaction;
                                    }
                                    else
                                    {
                                        item.Amount = val;
                                    }
                                }
                                else
                                {
                                    // The year is used up, so the item drops to zero and fails the
                                    // check below.
                                    item.Amount = 0;
                                }
                            }
                            else if(MaxPerTransaction != null)
                            {
                                // With only a per-transaction cap, the amount becomes the cap here
                                // and is lowered to the request below, which gives the smaller of
                                // the two.
                                item.Amount = (decimal)MaxPerTransaction;
                            }

                            // Capping never raises an amount above what was requested.
                            if (item.Amount > amount)
                            {
                                item.Amount = amount;
                            }

                            // Later items of the same product in this entry see only what remains
                            // after this one.
                            alreadyCounted[item.ProductId] += (decimal) item.Amount;

                            if (item.Amount <= 0)
                            {
                                // Breaks the item loop, and the target loop then stops on the
                                // flag, so items after the failing one keep their amounts
                                // unchanged.
                                validationSuccessful = false;
                                break;
                            }
                        }
                    }
                }
            }
            return validationSuccessful;
        }

    }
}
