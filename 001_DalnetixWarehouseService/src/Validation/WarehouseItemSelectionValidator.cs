/*
 * Limits how much of a product a target may receive in one calendar year and in one transaction,
 * using optional limits from the warehouse settings. When the When condition holds, the public
 * Validate reads the "WarningOnly" and "TrnItem" context parameters and calls the protected
 * overload. That overload sums the product's amounts across the target's transactions in the year
 * of the transfer date. It stores the remaining allowance in Item.MaxAmount and clamps Item.Amount
 * to it. If no positive amount is left, it reports an error or a warning. The item passed in is
 * changed in place.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Settings;
using Spring.Validation;

namespace Dalnetix.Warehouse.Service.Validation
{
    public class WarehouseItemSelectionValidator : BaseValidator
    {
        public IWarehouseTransactionDao WarehouseTransactionDao { get; set; }

        public WarehouseSettingsProvider SettingsProvider { get; set; }

        /// <summary>
        /// A null value means no limit of that kind; both limits are read from settings on every
        /// access.
        /// </summary>
        public decimal? MaxPerTransaction => SettingsProvider.Settings.MaxPerTransaction;

        public decimal? MaxPerYear => SettingsProvider.Settings.MaxPerYear;

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var valid = true;

            // When the When condition does not hold, the item counts as valid and no error is
            // added.
            if (EvaluateWhen(validationContext, contextParams))
            {
                object val;
                var warning = false;
                TransactionItemDto item = null;
                if (contextParams != null && contextParams.TryGetValue("WarningOnly", out val))
                {
                    // Only a boolean true switches to warning level; any other value keeps error
                    // level.
                    if ((val as bool?).GetValueOrDefault())
                    {
                        warning = true;
                    }
                }

                if (contextParams != null && contextParams.TryGetValue("TrnItem", out val))
                {
                    // The stored line passed here is left out of the yearly sum, so an edited
                    // line's old amount is not counted against itself.
                    item = val as TransactionItemDto;
                }

                valid = Validate(validationContext, warning, item, errors);
            }

            return valid;
        }

        protected bool Validate(object objectToValidate, bool warning, TransactionItemDto itemdto, IValidationErrors errors)
        {
            var valid = true;
            var to = objectToValidate as TransactionItemWithTargetDto;

            //start & end date
            var start = new System.DateTime(to.TransferDate.Year, 1, 1);
            var end = new System.DateTime(to.TransferDate.Year, 12, 31);

            var wts = WarehouseTransactionDao.SearchWithPaging(start, end, to.TargetId, null, 0, 0, "CreateDate", SortDirection.Ascending, to.Item.Product.ProductId, null).CurrentData.ToList();

            decimal itemAmount = 0;
            foreach (var wt in wts)
            {
                // Lines are filtered by product again because a transaction can contain other
                // products.
                foreach (var p in wt.Items.Where(x => x.Product.Id == to.Item.Product.ProductId))
                {
                    if (!(itemdto != null && p.Id == itemdto.Id))
                    {
                        itemAmount += p.Amount.GetValueOrDefault();
                    }
                }
            }
            
            // With a yearly limit of 100 and a per-transaction limit of 20: if 70 is used, 30
            // remains and MaxAmount is 20; if 90 is used, MaxAmount is 10; if 100 or more is used,
            // MaxAmount is 0.
            if (MaxPerYear != null)
            {
                if (itemAmount < MaxPerYear)
                {
                    if (MaxPerTransaction != null)
                    {
                        if ((MaxPerYear - itemAmount) > MaxPerTransaction)
                        {
                            to.Item.MaxAmount = MaxPerTransaction.Value;
                        }
                        else
                        {
                            to.Item.MaxAmount = MaxPerYear.Value - itemAmount;
                        }
                    }
                    else
                    {
                        to.Item.MaxAmount = MaxPerYear.Value - itemAmount;
                    }
                }
                else
                {
                    to.Item.MaxAmount = 0;
                }
            }
            else
            {
                // With no yearly limit only the per-transaction limit applies; with neither limit,
                // MaxAmount keeps its incoming value.
                if (MaxPerTransaction != null)
                {
                    to.Item.MaxAmount = MaxPerTransaction.Value;
                }
            }


            // Both branches leave Amount and MaxAmount equal. With an allowance of 20, a request
            // of 25 is cut to 20, while a request of 5 lowers MaxAmount to 5.
            if (to.Item.Amount > to.Item.MaxAmount)
            {
                to.Item.Amount = to.Item.MaxAmount;
            }
            else if (to.Item.Amount < to.Item.MaxAmount)
            {
                to.Item.MaxAmount = to.Item.Amount;
            }

            // A zero or negative amount, as when the yearly allowance is used up, makes the item
            // invalid.
            if (to.Item.Amount > 0)
            {
                valid = true;
            }
            else
            {
                valid = false;
            }

            if (!valid)
            {
                // The same message key is reported in both cases; only the level changes with the
                // WarningOnly flag.
                var level = "error";
                if (warning)
                {
                    level = "warning";
                }
                errors.AddError(level, new ErrorMessage("error.item.invalid", null));
            }

            return valid;
        }
    }
}
