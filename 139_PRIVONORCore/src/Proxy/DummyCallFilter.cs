using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Proxy;

/// <summary>
/// Call filter that changes nothing: every request is sent as it is.
/// </summary>
public class DummyCallFilter : ICallFilter
{
    public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
        Func<HttpRequestMessage, CancellationToken, Task<HttpResponseMessage>> send, CancellationToken ct)
    {
        return send(request, ct);
    }
}
