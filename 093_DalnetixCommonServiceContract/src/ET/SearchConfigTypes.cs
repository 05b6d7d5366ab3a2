/*
 * Search configuration type table exposing the mobile and online entries as static properties,
 * cached after their first non-null lookup.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class SearchConfigTypes : DramerexTypeEnumerationTable<SearchConfigTypes>
    {
        private static DramerexTypeDto _mobsearch;
        private static DramerexTypeDto _onlineSearch;

        public static DramerexTypeDto MobileSearchConfig
        {
            get
            {
                // The codes are MOB_SEARCH and ONL_SEARCH; a missing entry gives null and is
                // looked up again on each read.
                if (_mobsearch == null)
                    _mobsearch = ET["MOB_SEARCH"];
                return _mobsearch;
            }
        }

        public static DramerexTypeDto OnlineSearchConfig
        {
            get
            {
                if (_onlineSearch == null)
                    _onlineSearch = ET["ONL_SEARCH"];
                return _onlineSearch;
            }
        }
    }
}
