using System.Threading.Tasks;

namespace PRIVONOR.Proxy;

/// <summary>
/// Gives the server address a proxy's calls go to.
/// </summary>
public interface IBaseUrlProvider
{
    Task<string> GetBaseUrl();
}
