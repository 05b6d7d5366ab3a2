// Stand-in for Azure.Maps.Search's SearchAddressOptions (not served): the options of an address search.
namespace Azure.Maps.Search
{
    public class SearchAddressOptions
    {
        /// <summary>How many results to return at most.</summary>
        public int? Top { get; set; }
    }
}
