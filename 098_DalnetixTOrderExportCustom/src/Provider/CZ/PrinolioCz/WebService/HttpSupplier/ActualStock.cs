using System.Collections.Generic;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.WebService.HttpSupplier;

/// <summary>
/// The actual stock of one warehouse.
/// </summary>
public class ActualStock
{
    public int StockCode { get; set; }
    public List<StockProduct> Products { get; set; } = new();
}
