/*
 * One exported item's outcome: the product, the missing paid and free pieces, a status, a message,
 * and a free-amount flag.
 */
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Contract.Result;

public class ItemResult
{
    public ProductDto Product { get; set; }

    public int MissingAmount { get; set; }
    
    public int MissingFreeAmount { get; set; }

    public ItemResultStatus Status { get; set; }

    public string Message { get; set; }
    
    public bool SupportFreeAmount { get; set; }
}
