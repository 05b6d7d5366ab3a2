// Stand-in for Azure.Maps.Search's SearchAddressResult (not served): the results of an address search.
using System.Collections.Generic;

namespace Azure.Maps.Search.Models
{
    public class SearchAddressResult
    {
        internal SearchAddressResult(IReadOnlyList<SearchAddressResultItem> results)
        {
            Results = results;
        }

        public int? NumResults => Results.Count;

        public IReadOnlyList<SearchAddressResultItem> Results { get; }
    }
}
