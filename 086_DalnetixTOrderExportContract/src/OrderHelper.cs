/*
 * Extension helpers for splitting orders by an ItemResult's missing amounts. They provide an
 * emptiness check, an empty child order that copies the parent's header data, and an item split
 * that moves the missing quantity into a new item.
 */
using System;
using System.Linq;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Contract;

public static class OrderHelper
{
    public static bool IsEmpty(this TransferOrderDto order) => order.Items == null || !order.Items.Any();
    
    /// <summary>
    /// ParentOrderId falls back to the order's own Id, so a child of a child still points at the
    /// first parent. State is cloned, and Items start empty.
    /// </summary>
    public static TransferOrderDto CreateEmptyChildOrder(this TransferOrderDto order) => new TransferOrderDto
    {
        Date = order.Date,
        DistributorId = order.DistributorId,
        State = order.State.Clone(),
        Type = order.Type,
        FSMType = order.FSMType,
        DistribInstCode = order.DistribInstCode,
        Institution = order.Institution,
        InstitutionId = order.InstitutionId,
        ShippingDate = order.ShippingDate,
        Items = [],
        Template = order.Template,
        TemplateId = order.TemplateId,

        ParentOrderId = order.ParentOrderId ?? order.Id,
        Owner = order.Owner,
        PharmacistName = order.PharmacistName,
        PharmacistEmail = order.PharmacistEmail,
    };

    /// <summary>
    /// Clears StoredDiscount, then returns the item itself when its amount does not exceed the
    /// missing total; free pieces count toward that amount only when includeFreePieces or
    /// SupportFreeAmount is set. Otherwise the missing part moves into a new item. For example,
    /// with Amount 10, FreePieces 2, MissingAmount 5, MissingFreeAmount 0 and no free support: the
    /// new item gets Amount 3 and FreePieces 2, and the original keeps 7 and 0.
    /// </summary>
    public static TransferOrderItemDto SplitItem(this TransferOrderItemDto orderItem, ItemResult resultItem, bool includeFreePieces)
    {
        orderItem.StoredDiscount = null;

        if (orderItem.Amount + (includeFreePieces || resultItem.SupportFreeAmount ? orderItem.FreePieces : 0) <= resultItem.MissingAmount + resultItem.MissingFreeAmount)
        {
            return orderItem;
        }

        var ret = new TransferOrderItemDto
        {
            ItemId = orderItem.ItemId,
            Product = orderItem.Product,
            UnitPrice = orderItem.UnitPrice,
            SalesDiscountId = orderItem.SalesDiscountId,
            DistributorActionCode = orderItem.DistributorActionCode,
            Discount = orderItem.Discount,
            DiscountNoleg = orderItem.DiscountNoleg
        };

        if (resultItem.SupportFreeAmount)
        {
            ret.Amount = resultItem.MissingAmount;
            ret.FreePieces = resultItem.MissingFreeAmount;
        }
        else
        {
            ret.Amount = Math.Max(0, resultItem.MissingAmount - orderItem.FreePieces);
            ret.FreePieces = Math.Min(orderItem.FreePieces, resultItem.MissingAmount);
        }

        orderItem.Amount -= ret.Amount;
        orderItem.FreePieces -= ret.FreePieces;

        return ret;
    }
}
