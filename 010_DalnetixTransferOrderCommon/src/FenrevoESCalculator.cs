/*
 * Limits free pieces and sets discounts on a transfer order's items according to its template,
 * then sets the order's cash discount from its total. Calculate runs the base calculation first.
 * It then walks each item, capping free pieces either by the item's discount ratio and amount or
 * by a VIP code read from dynamic values, and it clears or enables piece counts by product-group
 * membership on the order date. For some templates it then gives items without a discount an
 * order-level discount read from dynamic values. After a second base calculation it derives the
 * cash discount from TotalPrice. The order is changed in place and returned.
 */
using System;
using System.Globalization;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TransferOrder.Common;

public class FenrevoESCalculator : BaseCalculator
{
    private static readonly Guid LecheProductGroupId = new("8BB79167-29A2-45B6-8E00-57966CFEB6E6");
    internal static readonly Guid BasicProductGroupId = new("F8A04D49-BE8A-43D9-8C09-F71492AD5B73");
    internal static readonly Guid AltoMargenProductGroupId = new("0D264D81-9B2F-4D2E-8816-98DB4A1EB180");
    internal static readonly Guid TipoDeContratoFidelizacionId = new("F36D8651-C08A-40FA-889C-19E716337141");
    internal static readonly Guid CondicionesComercialesId = new("0509D3FD-687F-478F-9A34-1E297536DDF8");
    internal static readonly Guid CondicionesComercialesId_Hospitals = new("05d439f1-3f2a-4fcd-895e-529b89740bb7");
    internal static readonly Guid CondicionesComercialesId_Farmacia = new("853efa08-440b-4d27-925d-6b5543e72054");

    internal const string TransferTemplateName = "Pedido Transfer";
    internal const string DirectoTemplateName = "Pedido Directo";
    internal const string OtrosTemplateName = "Transfer VIP";
    internal const string DirectoMayoristaTemplateName = "Pedido Directo Mayorista";
    internal const string DirectoLibreTemplateName = "Directo Libre";
    internal const string HospitalLibreTemplateName = "Hospital Libre";
    internal const string DirectoHPTemplateName = "Directo HP";
    internal const string TransferLibreTemplateName = "Transfer Libre";
    internal const string DirectoOtrosTemplateName = "Directo VIP";

    protected IMaintainDynamicValuesService DynamicValuesService { get; set; }

    private static readonly ILogger Log = Serilog.Log.ForContext<FenrevoESCalculator>();

    public override TransferOrderDto Calculate(TransferOrderDto order)
    {
        Log.Verbose(string.Format("---- Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ", order.Id, order.Institution?.Name, order.Date.ToString(), order.DistributorName));

        // Without an institution the order comes back untouched: no base calculation and no limits
        // are applied.
        if (order.Institution == null)
        {
            return order;
        }

        base.Calculate(order);

        // Filled on the first VIP item and reused for the rest of the order, so the dynamic value
        // is looked up at most once.
        string delegationVip = null;

        foreach (var item in order.Items)
        {
            // Share of the unit price not covered by cost price; a zero unit price gives 0, which
            // falls into the lowest bracket. Example: UnitPrice 10, CostPrice 4 gives 0.6.
            var totalPercentDisc = item.UnitPrice != 0 ? 1 - (item.CostPrice / item.UnitPrice) : 0;

            //Cálculos de Prduc Ct. en caso de que el template sea de tipo "Pedido Transfer"
            double percentQty = 0;
            if (order.Template.Name == TransferTemplateName || order.Template.Name == DirectoTemplateName)
            {
                // Below 0.55 the rate is 0.2 whatever the amount. In the higher brackets, amounts
                // under 5 keep the rate at 0.
                if (totalPercentDisc < 55m / 100m)
                {
                    percentQty = 0.2;
                }
                else if (totalPercentDisc <= 6m / 10m)
                {
                    if (item.Amount >= 5m && item.Amount < 10m)
                    {
                        percentQty = 0.4;
                    }
                    else if (item.Amount >= 10m && item.Amount < 20m)
                    {
                        percentQty = 0.4;
                    }
                    else if (item.Amount >= 20m)
                    {
                        percentQty = 0.5;
                    }
                }
                else if (totalPercentDisc <= 7m / 10m)
                {
                    if (item.Amount >= 5m && item.Amount < 10m)
                    {
                        percentQty = 0.4;
                    }
                    else if (item.Amount >= 10m && item.Amount < 20m)
                    {
                        percentQty = 0.5;
                    }
                    else if (item.Amount >= 20m)
                    {
                        percentQty = 0.8;
                    }

                }
                else if (totalPercentDisc > 7m / 10m)
                {
                    if (item.Amount >= 5m && item.Amount < 10m)
                    {
                        percentQty = 0.6;
                    }
                    else if (item.Amount >= 10m && item.Amount < 20m)
                    {
                        percentQty = 0.6;
                    }
                    else if (item.Amount >= 20m)
                    {
                        percentQty = 1;
                    }
                }

                // Example: a ratio of 0.6 with Amount 12 gives rate 0.4, so floor(4.8) = 4 free
                // pieces allowed.
                item.MaxFreePieces = (int)Math.Floor(item.Amount * (decimal)percentQty);

                // Free pieces already entered above the new maximum are cut down to it.
                if (item.FreePieces > item.MaxFreePieces)
                {
                    item.FreePieces = item.MaxFreePieces;
                }
            }

            //Cálculos para VIP
            //A = 1
            //B = 0.666667
            //C = 0.5
            //C+ = 0

            if (order.Template.Name == OtrosTemplateName || order.Template.Name == DirectoOtrosTemplateName)
            {
                // An empty lookup result becomes string.Empty rather than null, so the lookup is
                // not repeated.
                if (delegationVip == null)
                {
                    var contFeedVal = DynamicValuesService
                        .GetValue(
                            TipoDeContratoFidelizacionId,
                            order.Institution.Id)
                        .FirstOrDefault()
                        ?.Value ?? string.Empty;
                    delegationVip = contFeedVal;
                }

                if (item.Amount > 0 && !string.IsNullOrEmpty(delegationVip))
                {
                    // Codes other than A, B or C map to 0. Example: B with Amount 7 gives
                    // floor(4.666669) = 4.
                    var percentage = delegationVip == "A" ? 1m : delegationVip == "B" ? 0.666667m : delegationVip == "C" ? 0.5m : 0m;
                    var maxOfferedValue = Math.Floor(item.Amount * percentage);
                    if (item.FreePieces > maxOfferedValue)
                    {
                        item.FreePieces = maxOfferedValue;
                    }
                }
                else
                {
                    // Items with no amount, or orders with no VIP code, lose all free pieces.
                    item.FreePieces = 0;
                }
            }

            if (order.Template.Name == OtrosTemplateName
                || order.Template.Name == DirectoTemplateName
                || order.Template.Name == TransferTemplateName
                || order.Template.Name == DirectoOtrosTemplateName)
            {
                // Group membership counts only where ValidFrom and ValidTo include the order's
                // date part. A missing group yields null, which `?? false` treats as not a member.
                if (item.Amount == 0 || (EnumerationTables.AbstractEnumerationTable<ProductGroups, ProductGroupDto>.ET[LecheProductGroupId]?.Items
                        .Where(i => i.ValidFrom <= order.Date.Date && i.ValidTo >= order.Date.Date)
                        .Any(x => x.Product.Id == item.Product.Id) ?? false))
                {
                    item.FreePieces = 0;
                    item.MaxFreePieces = 0;
                }

                // Pieces2 stays enabled only for products in the basic group on the order date. A
                // missing group gives null, which `!= true` treats as not a member, so Pieces2 is
                // cleared.
                if (EnumerationTables.AbstractEnumerationTable<ProductGroups, ProductGroupDto>.ET[BasicProductGroupId]?.Items
                        .Where(i => i.ValidFrom <= order.Date.Date && i.ValidTo >= order.Date.Date)
                        .Any(x => x.Product.Id == item.Product.Id) != true)
                {
                    item.Pieces2 = 0;
                    item.Pieces2Enabled = false;
                }
                else
                {
                    item.Pieces2Enabled = true;
                }
            }
        }

        // Picks which dynamic value holds the order-level discount. Templates not listed here skip
        // the discount step entirely.
        Guid? productGroupId = null;
        if (order.Template.Name == DirectoMayoristaTemplateName)
        {
            productGroupId = CondicionesComercialesId;
        }
        else if (order.Template.Name == DirectoHPTemplateName
             || order.Template.Name == HospitalLibreTemplateName)
        {
            productGroupId = CondicionesComercialesId_Hospitals;
        }
        else if (order.Template.Name == DirectoLibreTemplateName)
        {
            productGroupId = CondicionesComercialesId_Farmacia;
        }

        if (productGroupId != null)
        {
            // A discount already stored on the order is kept and not read again.
            if (order.IsAppliedDiscountNull)
            {
                // The value is read for the bill-to institution when there is one, else for the
                // institution. Commas become dots, so "12,5" parses as 12.5 under the invariant
                // culture.
                if (decimal.TryParse((DynamicValuesService
                        .GetValue(productGroupId, order.BillToInstitution != null ? order.BillToInstitution.Id : order.Institution.Id)
                        .FirstOrDefault()
                        ?.Value ?? string.Empty).Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var discount))
                {
                    order.AppliedDiscount = discount;
                    order.IsAppliedDiscountNull = false;
                }
                else
                {
                    order.AppliedDiscount = 0;
                }
            }

            // Only items with some quantity and a zero discount are touched; non-zero item
            // discounts are kept.
            foreach (var item in order.Items.Where(x => (x.Amount > 0 || x.FreePieces > 0 || (x.Pieces2 ?? 0) > 0) && x.Discount == 0))
            {
                item.Discount = order.IsAppliedDiscountNull ? 0 : order.AppliedDiscount;
            }
        }

        // Runs after the item discounts are set, so TotalPrice is read only after that.
        base.Calculate(order);
        var totalPercent = 0m;
        var totalPrice = order.TotalPrice;
        // Thresholds are strict: exactly 350 gets 3% and exactly 250 gets nothing. Example:
        // TotalPrice 300 gives 300 × 3 / 100 = 9.
        if (totalPrice > 350m)
        {
            totalPercent = 5m;
        }
        else if (totalPrice > 250m)
        {
            totalPercent = 3m;
        }

        order.TotalCashDiscount = ((totalPrice * totalPercent) / 100m);

        if (EnumerationTables.AbstractEnumerationTable<ProductGroups, ProductGroupDto>.ET.Data
            .Any(x => x.Id == BasicProductGroupId))
        {
            var editedItems = order.Items.Where(x =>
                EnumerationTables.AbstractEnumerationTable<ProductGroups, ProductGroupDto>.ET[BasicProductGroupId].Items
                    .Where(i => i.ValidFrom <= order.Date.Date && i.ValidTo >= order.Date.Date)
                    .Any(z => z.Product.Id == x.Product.Id)).ToList();

            // The Pieces2 value of basic-group items is taken off the cash discount. Example:
            // Pieces2 3 at UnitPrice 5 subtracts 15.
            order.TotalCashDiscount -= (editedItems.Sum(x => x.Pieces2 * x.UnitPrice) ?? 0);
        }

        return order;
    }
}
