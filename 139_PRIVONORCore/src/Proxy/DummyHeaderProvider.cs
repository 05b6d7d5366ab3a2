using System.Collections.Generic;
using System.Linq;

namespace PRIVONOR.Proxy;

/// <summary>
/// Header provider for hosts that add no headers to proxy requests.
/// </summary>
public class DummyHeaderProvider : IHeaderProvider
{
    public IEnumerable<KeyValuePair<string, string>> GetHeaders()
    {
        return Enumerable.Empty<KeyValuePair<string, string>>();
    }
}
