using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Proxy;

/// <summary>
/// Wraps the sending of every proxy request: it may change the request, send it through send,
/// or answer without sending.
/// </summary>
public interface ICallFilter
{
    Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
        Func<HttpRequestMessage, CancellationToken, Task<HttpResponseMessage>> send, CancellationToken ct);
}
