/*
 * Business object for user defined groups in a search configuration. The generic BaseBO supplies
 * the shared behavior, and the class adds only a lookup of the groups for one search config
 * through the data object singleton.
 */
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Data.Sql.SearchConfig;

namespace welvolor.dalnetix.Core.Objects.SearchConfig
{
    /// <summary>
    /// Business object for search configuration user defined groups.
    /// </summary>
    public class SearchConfigUserGroupBO : BaseBO<SearchConfigUserGroupVO, SearchConfigUserGroupDO>
    {        
        public SearchConfigUserGroupBO()
        {
        }

        public SearchConfigUserGroupBO(SearchConfigUserGroupVO values)
            : base(values)
        {
        }

        public List<SearchConfigUserGroupVO> findByConfig(SearchConfigVO pVO)
        {
            // Static data access, so the instance's own values play no part in the result.
            return SearchConfigUserGroupDO.Instance.findByConfig(pVO);
        }
               
    }
}
