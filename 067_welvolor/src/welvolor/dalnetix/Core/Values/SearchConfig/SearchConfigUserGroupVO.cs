/*
 * Value object linking a SearchConfigVO to a GroupVO and reporting SyncName
 * "SearchConfigUserGroup"; the Guid constructor passes the id to the BaseVO constructor, and both
 * references start null.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.SearchConfig
{
    public class SearchConfigUserGroupVO : BaseVO
    {
        public override string SyncName
        {
            get
            {
                return "SearchConfigUserGroup";
            }
        }

        public SearchConfigUserGroupVO()
        {
        }

        public SearchConfigUserGroupVO(Guid pId)
            : base(pId)
        {
        }

        public SearchConfigVO Config { get; set; }
        public GroupVO Group { get; set; }
    }
}
