/*
 * Holds an exported order's outcome: the order, a status, a message, per-item results and whether
 * notes go to Note2. Items always starts as an empty list, because every constructor chains to the
 * parameterless one.
 */
using System.Collections.Generic;
using System.Text;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Contract.Result;

public class OrderResult
{
    public OrderResult()
    {
        Items = [];
    }

    public OrderResult(TransferOrderDto order, OrderResultStatus status, string message = null, bool useNote2 = false)
        : this()
    {
        Order = order;
        Status = status;
        Message = message;
        UseNote2 = useNote2;
    }

    /// <summary>
    /// Formats the message with string.Format and always leaves UseNote2 false.
    /// </summary>
    public OrderResult(TransferOrderDto order, OrderResultStatus status, string messageFormat, params object[] args)
        : this(order, status, string.Format(messageFormat, args), false) { }


    public TransferOrderDto Order { get; set; }
    public OrderResultStatus Status { get; set; }

    public string Message { get; set; }

    public List<ItemResult> Items { get; private set; }

    public bool UseNote2 { get; set; }

    /// <summary>
    /// Joins Message with each non-blank item message, one line each, prefixing an item line with
    /// its product name when a product is set. The result is empty when there is nothing to report.
    /// </summary>
    public string GetFullMessage()
    {
        var sb = new StringBuilder();

        if (!string.IsNullOrWhiteSpace(Message))
        {
            sb.AppendLine(Message);
        }

        foreach (var item in Items)
        {
            if (!string.IsNullOrWhiteSpace(item.Message))
            {
                if (item.Product != null)
                {
                    sb.AppendFormat("{0}: ", item.Product.Name);
                }

                sb.AppendLine(item.Message);
            }
        }

        return sb.ToString();
    }
    
    /// <summary>
    /// A shortcut for a Confirmed result with no message and no items.
    /// </summary>
    public static OrderResult Confirmed(TransferOrderDto order) => new() { Status = OrderResultStatus.Confirmed, Order = order };
}
