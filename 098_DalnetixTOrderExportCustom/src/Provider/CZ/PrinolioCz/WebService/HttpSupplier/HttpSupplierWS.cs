/*
 * Wraps the supplier's HTTP service in one typed async method per remote method. Each public
 * method hands its method name, request body and cancellation token to CallAsync. CallAsync posts
 * the body as JSON to that name relative to the base address and deserializes the JSON answer. One
 * HttpClient, built in the constructor with the base address, a five-minute timeout and Basic
 * credentials, serves every call.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.WebService.HttpSupplier;

/// <summary>
/// Client of Prinolio's HTTP supplier service: each call posts its JSON request to the method's
/// address under BaseAddress with Basic credentials and reads the JSON answer.
/// </summary>
internal class HttpSupplierWS
{
    private readonly HttpClient _http;

    public HttpSupplierWS(string username, string password, string baseAddress = "https://ws.prinolio.cz/wssupp/http/")
    {
        // Method names are relative URIs: with the default address, which ends in a slash, each
        // resolves directly under the base path, while a base without the trailing slash would
        // have its last segment replaced.
        _http = new HttpClient { BaseAddress = new Uri(baseAddress), Timeout = TimeSpan.FromMinutes(5) };
        // The credentials are user:password encoded as UTF-8 and Base64, sent with every request.
        _http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
            Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password)));
    }

    public Task<List<Client>> GetClientListAsync(int backDaysChanges, CancellationToken ct)
        => CallAsync<List<Client>>("Get_ClientList", new { BackDaysChanges = backDaysChanges }, ct);

    public Task<List<Stock>> GetStockListAsync(CancellationToken ct) => CallAsync<List<Stock>>("Get_StockList", null, ct);

    public Task<List<Product>> GetKatalogAsync(CancellationToken ct) => CallAsync<List<Product>>("Get_katalog", null, ct);

    public Task<ActualStock> GetActualStockAsync(int stockCode, CancellationToken ct)
        => CallAsync<ActualStock>("Get_Actual_Stock", new { StockCode = stockCode }, ct);

    public Task<OrderConfirmation> SendOrderAsync(Order order, CancellationToken ct) => CallAsync<OrderConfirmation>("Send_Order", order, ct);

    public Task<OrderConfirmation> GetOrderConfirmAsync(DemandConfirmation demand, CancellationToken ct)
        => CallAsync<OrderConfirmation>("Get_Order_Confirm", demand, ct);

    public Task<List<Campaign>> GetCampaignListAsync(CancellationToken ct = default) => CallAsync<List<Campaign>>("Get_Campaign_List", null, ct);

    private async Task<T> CallAsync<T>(string method, object request, CancellationToken ct)
    {
        // Methods without a request send an empty JSON object instead of null.
        using var response = await HttpClientJsonExtensions.PostAsJsonAsync(_http, method, request ?? new { }, ct).ConfigureAwait(false);
        // A non-success status throws HttpRequestException before the body is read.
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<T>(ct).ConfigureAwait(false);
    }
}
