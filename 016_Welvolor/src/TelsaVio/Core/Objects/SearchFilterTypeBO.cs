/*
 * Looks up the search-filter type list once and caches the single entry's id for later calls.
 */
using System;
using System.Collections.Generic;

using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects
{
    public static class SearchFilterTypeBO
    {
        private static Guid? _generalFilterId;
        public static Guid getGeneralFilterId()
        {
            if (!_generalFilterId.HasValue)
            {
                List<SearchFilterTypeVO> data = TypeDO.Instance.GetList<SearchFilterTypeVO>(TypeVO.TypeGroup.SearchFilter);
                // Anything but exactly one entry gives Guid.Empty, which is cached too.
                _generalFilterId = (data.Count == 1 ? data[0].Id : Guid.Empty);
            }
            return _generalFilterId.Value;
        }
    }
}
