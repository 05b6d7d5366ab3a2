/*
 * Maps the supplier's order confirmation onto an OrderResult for one transfer order by switching
 * on the header status. For status 1 it walks the confirmed lines and skips those confirmed in
 * full without a defect. Each remaining line is looked up in the product enumeration table and
 * added as an ItemResult carrying the shortfall. XmlName supplies the serialized name of a defect
 * enum for the item message. MissingStockDefectCodes decides whether a defect keeps a line as
 * missing stock or marks it failed.
 */
using System.Reflection;
using System.Xml.Serialization;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

public partial class PrinolioCz
{
    /// <summary>
    /// Defect codes that leave a line as MissingStock; any other defect code turns the line to
    /// Failed.
    /// </summary>
    private static readonly items_defectcode_type[] MissingStockDefectCodes = [items_defectcode_type.Item006, items_defectcode_type.Item007];

    /// <summary>
    /// Turns the supplier's confirmation into an export result: status 1 lists the lines not fully
    /// confirmed, 2 and 3 reject the order (blocked or unknown client), 100 asks to repeat it.
    /// </summary>
    private static OrderResult HandleOrderConfirm(order_confirm_type orderConfirm, TransferOrderDto order)
    {
        var note = orderConfirm.Header.ConfirmationNote;
        Log.Information("Order Id: '{Id}' confirmation status: {Status}, note: {Note}", order.Id, orderConfirm.Header.Status, note);
        // The note is appended to the messages of statuses 2, 3 and 100; a blank note adds
        // nothing, while note "x" gives "Neznámý odběratel - x".
        var suffix = string.IsNullOrWhiteSpace(note) ? "" : " - " + note;
        switch (orderConfirm.Header.Status)
        {
            case confirm_status_type.Item1:
                // The order is closed even when lines are short; any shortfall is reported per
                // item, not through the order status.
                var result = new OrderResult(order, OrderResultStatus.Closed, note, false);
                // A confirmation without items gives a Closed result with no item results.
                foreach (var item in orderConfirm.Items ?? [])
                {
                    // A line with a defect code is reported even when fully confirmed, and then
                    // has a missing amount of 0.
                    if (!item.DefectCodeSpecified && item.Quantity == item.ConfirmedQuantity)
                    {
                        continue;
                    }

                    // Lines are matched back to products by the Ean padded to seven digits, the
                    // form they were sent in.
                    var product = AbstractEnumerationTable<Products, ProductDto>.ET.FirstOrDefault(p => p.Ean != null && p.Ean.PadLeft(7, '0') == item.Code)
                                  ?? throw new ArgumentOutOfRangeException("PrinolioCz neznámý kód produktu: " + item.Code);
                    // The difference is truncated to an int: ordered 10 and confirmed 7.5 gives 2.
                    // A confirmed quantity above the ordered one gives a negative amount.
                    var missingCount = (int)(item.Quantity - item.ConfirmedQuantity);
                    var itemResult = new ItemResult
                    {
                        MissingAmount = missingCount,
                        Product = product,
                        Message = $"Nepotvrzené množství {missingCount}",
                        Status = ItemResultStatus.MissingStock
                    };
                    if (item.DefectCodeSpecified)
                    {
                        // The defect message takes precedence over the defect code, and each is
                        // shown by its serialized XML name.
                        itemResult.Message += " z důvodu: " + (item.DefectMessageSpecified ? XmlName(item.DefectMessage) : XmlName(item.DefectCode));
                        if (!MissingStockDefectCodes.Contains(item.DefectCode))
                        {
                            itemResult.Status = ItemResultStatus.Failed;
                        }
                    }

                    result.Items.Add(itemResult);
                }

                return result;
            case confirm_status_type.Item2:
                return new OrderResult(order, OrderResultStatus.Failed, "Zablokovaný odběratel" + suffix, false);
            case confirm_status_type.Item3:
                return new OrderResult(order, OrderResultStatus.Failed, "Neznámý odběratel" + suffix, false);
            case confirm_status_type.Item100:
                return new OrderResult(order, OrderResultStatus.Unknown, "Status 100 (opakujte objednávku)" + suffix, false);
            default:
                // Any status outside 1, 2, 3 and 100 throws instead of producing a result.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Falls back to the member name when the member has no XmlEnum attribute, or when the value
    /// matches no declared member and GetField finds nothing.
    /// </summary>
    private static string XmlName<T>(T value) where T : Enum
        => typeof(T).GetField(value.ToString())?.GetCustomAttribute<XmlEnumAttribute>()?.Name ?? value.ToString();
}
