namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.WebService.HttpSupplier;

/// <summary>
/// The quantity of one product in a warehouse.
/// </summary>
public class StockProduct
{
    public string ProductCode { get; set; }
    public decimal Quantity { get; set; }
}
