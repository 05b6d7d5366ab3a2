using System.Threading.Tasks;

namespace PRIVONOR.Proxy;

/// <summary>
/// For proxies that read their address themselves (they override GetBaseUrl): gives an empty
/// address.
/// </summary>
public class EmptyUrlProvider : IBaseUrlProvider
{
    public Task<string> GetBaseUrl()
    {
        return Task.FromResult(string.Empty);
    }
}
