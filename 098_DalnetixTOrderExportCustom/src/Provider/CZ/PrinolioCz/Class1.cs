/*
 * Plain data classes with no behaviour: an order made of a header and lines, a confirmation shape
 * that repeats the order fields and adds result fields, a demand confirmation, and internal
 * campaign, client, delivery place and blocked customer records. Order and OrderConfirmation each
 * pair one header object with a list of line objects. Nothing here converts between the order and
 * confirmation shapes.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

using Product = Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.WebService.HttpSupplier.Product;

/// <summary>
/// Items starts as an empty list, so lines can be added to a new Order without a null check, while
/// Header starts null and must be assigned.
/// </summary>
public class Order
{
    public OrderHeader Header { get; set; }
    public List<OrderItem> Items { get; set; } = new();
}

public class OrderHeader
{
    public string OrderNumber { get; set; }
    public string ClientCode { get; set; }
    public string DeliveryPlaceCode { get; set; }
    public string DistributorCode { get; set; }
    public DateOnly CreateDate { get; set; }
    public DateOnly? RequiredDeliveryDate { get; set; }
    public string OrderNote { get; set; }
    /// <summary>
    /// An unset Type carries the string "0", not null.
    /// </summary>
    public string Type { get; set; } = "0";
    public string SourceOrderNumber { get; set; }
    public bool Test { get; set; }
    public string TransactionCode { get; set; }
    public bool SeparateDeliveryNote { get; set; }
    public string TransferCode { get; set; }
    public string TransferRepre { get; set; }
    /// <summary>
    /// TransferID and DistributorStockCode are nullable longs here but strings in
    /// OrderHeaderConfirmation, so copying between the two headers needs a conversion.
    /// </summary>
    public long? TransferID { get; set; }
    public long? DistributorStockCode { get; set; }
}

public class OrderItem
{
    public int LineNumber { get; set; }
    public int CodeType { get; set; }
    public string Code { get; set; }
    public decimal Quantity { get; set; }
    public string TransactionCode { get; set; }
    public int? DaysToSupply { get; set; }
    public bool? Bonus { get; set; }
}

/// <summary>
/// Like Order, Items starts as an empty list and Header starts null.
/// </summary>
public class OrderConfirmation
{
    public OrderHeaderConfirmation Header { get; set; }
    public List<OrderItemConfirmation> Items { get; set; } = new();
}

public class OrderHeaderConfirmation
{
    public string OrderNumber { get; set; }
    public string ClientCode { get; set; }
    public string DeliveryPlaceCode { get; set; }
    public string DistributorCode { get; set; }
    public DateOnly CreateDate { get; set; }
    public DateOnly? RequiredDeliveryDate { get; set; }
    public string OrderNote { get; set; }
    public string Type { get; set; } = "0";
    public string SourceOrderNumber { get; set; }
    /// <summary>
    /// Status starts as an empty string rather than null, so an unset status still compares as a
    /// string.
    /// </summary>
    public string Status { get; set; } = "";
    public bool Test { get; set; }
    public string TransactionCode { get; set; }
    public bool SeparateDeliveryNote { get; set; }
    public string TransferCode { get; set; }
    public string TransferRepre { get; set; }
    public string TransferID { get; set; }
    public string DistributorStockCode { get; set; }
    public DateOnly? ConfirmDate { get; set; }
    public DateOnly? DeliveryDate { get; set; }
    public DateTime? EstimatedDeliveryTime { get; set; }
    public string ConfirmationNote { get; set; }
    public string DistributorOrderNumber { get; set; }
}

public class OrderItemConfirmation
{
    public int LineNumber { get; set; }
    public int CodeType { get; set; }
    public string Code { get; set; }
    public decimal Quantity { get; set; }
    public string TransactionCode { get; set; }
    public int? DaysToSupply { get; set; }
    /// <summary>
    /// ConfirmedQuantity sits beside the requested Quantity on the same line, so shortfalls can be
    /// read per line; both are decimal, which allows fractional quantities.
    /// </summary>
    public decimal ConfirmedQuantity { get; set; }
    public string Status { get; set; }
    public string DefectMessage { get; set; }
}

public class DemandConfirmation
{
    public string OrderNumber { get; set; }
    public string DistributorOrderNumber { get; set; }
    public string ClientCode { get; set; }
    public string DeliveryPlaceCode { get; set; }
    public string DistributorCode { get; set; }
    /// <summary>
    /// OrderDate is a non-nullable DateOnly, so an unset value is DateOnly.MinValue rather than
    /// null.
    /// </summary>
    public DateOnly OrderDate { get; set; }
    public string StockCode { get; set; }
}

internal class Campaign
{
    public int TransferID { get; set; }
    public string TransferName { get; set; }
    public DateTime DateFrom { get; set; }
    public DateTime DateTo { get; set; }
    /// <summary>
    /// Nullable, so a campaign can leave this flag unset as well as true or false.
    /// </summary>
    public bool? SeparateDeliveryNote { get; set; }
}

internal class CampaignProductList
{
    /// <summary>
    /// TransferID is an int here and in Campaign, but a nullable long in OrderHeader.
    /// </summary>
    public int TransferID { get; set; }
    /// <summary>
    /// Product is the aliased WebService.HttpSupplier.Product type, not a class declared here; the
    /// list starts empty.
    /// </summary>
    public List<Product> Products { get; set; } = new();
}

internal class Client
{
    public string ICO { get; set; }
    public string ObchodniJmeno { get; set; }
    public string Ulice { get; set; }
    public string Obec { get; set; }
    public string PSC { get; set; }
    public bool? Status { get; set; }
    public DateTime? DatumEditace { get; set; }
    /// <summary>
    /// DeliveryPlaces starts empty, so a client without places yields an empty list rather than
    /// null.
    /// </summary>
    public List<DeliveryPlace> DeliveryPlaces { get; set; } = new();
}

internal class DeliveryPlace
{
    public string DeliveryPlaceCode { get; set; }
    public string Nazev { get; set; }
    public string Ulice { get; set; }
    public string Obec { get; set; }
    public string PSC { get; set; }
    public string DistributorStockCode { get; set; }
    public DateTime? DatumEditace { get; set; }
    public bool? Status { get; set; }
}

/// <summary>
/// Shares DeliveryPlace's code and address fields but has Blocked in place of Status and
/// DatumEditace.
/// </summary>
internal class BlockedCustomer
{
    public string DeliveryPlaceCode { get; set; }
    public string Nazev { get; set; }
    public string Ulice { get; set; }
    public string Obec { get; set; }
    public string PSC { get; set; }
    public string DistributorStockCode { get; set; }
    public bool? Blocked { get; set; }
}
