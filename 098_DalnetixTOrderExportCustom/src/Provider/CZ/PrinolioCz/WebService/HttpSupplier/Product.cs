namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.WebService.HttpSupplier;

/// <summary>
/// One product of the supplier catalogue as the HTTP supplier service answers it.
/// </summary>
public class Product
{
    public string ProductName { get; set; }
    public string ProductCode { get; set; }
    public string APACode { get; set; }
    public string EANCode { get; set; }
    public string PDKCode { get; set; }
    public string SuklCode { get; set; }
    public string ZPCode { get; set; }
}
