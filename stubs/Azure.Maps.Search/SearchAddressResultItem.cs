// Stand-in for Azure.Maps.Search's SearchAddressResultItem (not served): one place found.
using Azure.Core.GeoJson;

namespace Azure.Maps.Search.Models
{
    public class SearchAddressResultItem
    {
        internal SearchAddressResultItem(GeoPosition position)
        {
            Position = position;
        }

        public GeoPosition Position { get; }
    }
}
