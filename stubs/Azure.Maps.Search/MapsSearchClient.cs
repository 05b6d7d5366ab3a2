// Stand-in for Azure.Maps.Search's MapsSearchClient (not served). No Azure Maps service is reached
// from here: the client keeps the credential and the queries it is given and answers each search
// with no results.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Azure.Maps.Search.Models;

namespace Azure.Maps.Search
{
    public class MapsSearchClient
    {
        private readonly AzureKeyCredential _credential;
        private readonly List<(string Query, SearchAddressOptions Options)> _queries = new();

        public MapsSearchClient(AzureKeyCredential credential)
        {
            _credential = credential;
        }

        public Task<Response<SearchAddressResult>> SearchAddressAsync(string query, SearchAddressOptions options = null, CancellationToken cancellationToken = default)
        {
            lock (_queries)
                _queries.Add((query, options));
            var result = new SearchAddressResult(new List<SearchAddressResultItem>());
            return Task.FromResult(Response.FromValue(result, new NoServiceResponse()));
        }
    }
}
