namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.WebService.HttpSupplier;

/// <summary>
/// One supplier warehouse; one that does not supply itself names its supplying stock in
/// SupplyStoreCode.
/// </summary>
public class Stock
{
    public int StockCode { get; set; }
    public string StockName { get; set; }
    public bool SupplyStock { get; set; }
    public int? SupplyStoreCode { get; set; }
}
