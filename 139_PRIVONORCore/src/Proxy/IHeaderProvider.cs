using System.Collections.Generic;

namespace PRIVONOR.Proxy;

/// <summary>
/// Supplies headers (authorization, application info...) added to every proxy request.
/// </summary>
public interface IHeaderProvider
{
    IEnumerable<KeyValuePair<string, string>> GetHeaders();
}
