/*
 * Search list type table with cached shortcuts for the PRINTNAME and SORTNAME entries.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class SearchListTypes : DramerexTypeEnumerationTable<SearchListTypes>
    {
        private static DramerexTypeDto _printName;
        private static DramerexTypeDto _sortName;

        public static DramerexTypeDto PrintName
        {
            get
            {
                // Stored after the first non-null lookup; the cached object is returned without
                // consulting the table again.
                if (_printName == null)
                    _printName = ET["PRINTNAME"];
                return _printName;
            }
        }

        public static DramerexTypeDto SortName
        {
            get
            {
                if (_sortName == null)
                    _sortName = ET["SORTNAME"];
                return _sortName;
            }
        }
    }
}
