using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace PRIVONOR.Proxy;

/// <summary>
/// Base of the HTTP clients of the support and API servers. A call goes to base URL +
/// controller path + method name (the calling member's name unless given) through the named
/// HttpClient; a POST sends the data as JSON, a GET sends a dictionary's entries as query
/// parameters. The JSON answer is read into the result type. An anonymous call goes without the
/// header providers' headers.
/// </summary>
public abstract class BaseProxy
{
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    protected readonly ILogger _logger;
    protected readonly IBaseUrlProvider _urlProvider;
    protected readonly string _controller;
    protected readonly IEnumerable<IHeaderProvider> _headerProviders;
    protected readonly IHttpClientFactory _httpClientFactory;
    protected readonly ICallFilter _callFilter;
    protected readonly string _clientName;

    protected BaseProxy(ILogger logger, IBaseUrlProvider urlProvider, string controller,
        IEnumerable<IHeaderProvider> headerProviders, IHttpClientFactory httpClientFactory, ICallFilter callFilter,
        string clientName)
    {
        _logger = logger;
        _urlProvider = urlProvider;
        _controller = controller;
        _headerProviders = headerProviders;
        _httpClientFactory = httpClientFactory;
        _callFilter = callFilter;
        _clientName = clientName;
    }

    protected virtual Task<string> GetBaseUrl()
    {
        return _urlProvider.GetBaseUrl();
    }

    /// <summary>
    /// Writes the proxy's set-up (controller path, client factory and call filter) to the debug log.
    /// </summary>
    protected void DebugLog(ILogger logger, string controller, IHttpClientFactory httpClientFactory, ICallFilter callFilter)
    {
        logger?.LogDebug("Proxy {Proxy} on {Controller}: client {Client} from {Factory}, call filter {Filter}",
            GetType().Name, controller, _clientName, httpClientFactory?.GetType().Name, callFilter?.GetType().Name);
    }

    protected T Call<T>(object data, bool post, bool anonymous = false, [CallerMemberName] string method = null)
    {
        return CallAsync<T>(data, CancellationToken.None, post, anonymous, method).GetAwaiter().GetResult();
    }

    protected async Task<T> CallAsync<T>(object data, CancellationToken ct, bool post, bool anonymous = false,
        [CallerMemberName] string method = null)
    {
        string url = BuildUrl(await GetBaseUrl().ConfigureAwait(false), _controller, method);
        if (!post)
            url += BuildQuery(data as IDictionary<string, object>);

        using HttpRequestMessage request = new HttpRequestMessage(post ? HttpMethod.Post : HttpMethod.Get, url);
        if (post)
            request.Content = new StringContent(JsonSerializer.Serialize(data, JsonOptions), Encoding.UTF8, "application/json");
        foreach (IHeaderProvider provider in anonymous ? Enumerable.Empty<IHeaderProvider>() : _headerProviders ?? Enumerable.Empty<IHeaderProvider>())
        {
            foreach (KeyValuePair<string, string> header in provider.GetHeaders() ?? Enumerable.Empty<KeyValuePair<string, string>>())
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
        }

        _logger?.LogDebug("Proxy call {Method} {Url}", request.Method, url);
        HttpClient client = _httpClientFactory.CreateClient(_clientName);
        using HttpResponseMessage response = _callFilter != null
            ? await _callFilter.SendAsync(request, client.SendAsync, ct).ConfigureAwait(false)
            : await client.SendAsync(request, ct).ConfigureAwait(false);

        if (!response.IsSuccessStatusCode)
            _logger?.LogWarning("Proxy call {Url} failed with {StatusCode}", url, (int)response.StatusCode);
        response.EnsureSuccessStatusCode();

        string body = await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
        if (string.IsNullOrEmpty(body))
            return default;
        // A plain-text answer is taken as it is when a string is wanted.
        if (typeof(T) == typeof(string) && !body.StartsWith('"'))
            return (T)(object)body;
        return JsonSerializer.Deserialize<T>(body, JsonOptions);
    }

    private static string BuildUrl(string baseUrl, string controller, string method)
    {
        string url = (baseUrl ?? string.Empty).TrimEnd('/') + "/" + (controller ?? string.Empty).Trim('/');
        return string.IsNullOrEmpty(method) ? url : url + "/" + method;
    }

    private static string BuildQuery(IDictionary<string, object> parameters)
    {
        if (parameters == null || parameters.Count == 0)
            return string.Empty;
        return "?" + string.Join("&", parameters.Select(p =>
            Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty)));
    }
}
