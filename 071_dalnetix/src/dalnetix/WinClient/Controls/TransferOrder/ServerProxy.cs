/*
 * Singleton gateway that sends transfer order requests to REST endpoints through the proxy from
 * BaseServerProxy.GetProxy. Each method builds an anonymous or query object of parameters and
 * names an endpoint path. When GetProxy returns null, the null-conditional call short-circuits and
 * every method returns null.
 */
using welvolor.dalnetix.Client.Win.App;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.WinClient.Controls.TransferOrder;

public class ServerProxy: BaseServerProxy
{
    private static ServerProxy _instance;

    private ServerProxy() { }

    /// <summary>
    /// Created lazily on first access; the private constructor keeps other code from creating
    /// instances.
    /// </summary>
    public static ServerProxy Instance => _instance ??= new ServerProxy();

    public List<StockInfoDto> GetStock(Guid? distributorId = null, Guid? institutionId = null, string distributorInstitutionCode = null, DateTime? date = null, bool loadMinimalStock = false, Guid? templateId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null)
    {
        var proxy = GetProxy();
        var parameters = new { distributorId, institutionId, distributorInstitutionCode, date, loadMinimalStock, templateId, billToInstitutionId, FSMTypeKey };
        return proxy?.CallRestService<List<StockInfoDto>>("Order/GetStockInfo", parameters);
    }

    public TransferOrderDto GetDetail(TransferOrderDto order)
    {
        var proxy = GetProxy();
        var parameters = new
        {
            distributorId = order.DistributorId!.Value,
            distributorInstitutionCode = order.DistribInstCode,
            items = order.Items.Select(x => x.ProductId).ToList()
        };
        return proxy?.CallRestService<TransferOrderDto>("GrossToNet/GetDetailFromCalculator", parameters);
    }

    public TransferOrderDto Detail(Guid id)
    {
        return GetProxy()?.CallRestService<TransferOrderDto>("Order/Detail", new WebClient.Mobile.Queries.Order.TODetailQuery { id = id });
    }

    public string GenerateFileContentByExportProvider(string exportProviderName, List<Guid> orderIds)
    {
        var proxy = GetProxy();
        // Blocks on .Result for both the call and the body read, so the caller waits synchronously
        // for the response text.
        return proxy?.CallService("Order/GenerateFileContentByExportProvider", new
        {
            exportProviderName = exportProviderName,
            orderIds = orderIds
        }).Result.ReadAsStringAsync().Result;
    }
}
