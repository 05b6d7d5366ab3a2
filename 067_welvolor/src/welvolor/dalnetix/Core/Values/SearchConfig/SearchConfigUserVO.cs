/*
 * Value object assigning a SearchConfigVO to a UserVO and reporting SyncName "SearchConfigUser".
 * The constructors taking a ConfigKey create a fresh SearchConfigVO for that key, optionally with
 * the given DynFldGroupVO list. The parameterless and Guid constructors leave Config and User
 * null.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.SearchConfig
{
    public class SearchConfigUserVO : BaseVO
    {
        UserVO _user = null;
        SearchConfigVO _config = null;

        public override string SyncName
        {
            get
            {
                return "SearchConfigUser";
            }
        }

        public SearchConfigUserVO()
        {
        }

        /// <summary>
        /// The new config gets empty OrgUnits, Users and UserGroups lists from its own constructor,
        /// and this user is not added to its Users list.
        /// </summary>
        public SearchConfigUserVO(SearchConfigVO.ConfigKey pCfgKey)
        {
            Config = new SearchConfigVO(pCfgKey);
        }

        public SearchConfigUserVO(SearchConfigVO.ConfigKey pCfgKey, List<DynFldGroupVO> pDynFldGroups)
        {
            Config = new SearchConfigVO(pCfgKey, pDynFldGroups);
        }

        public SearchConfigUserVO(Guid pId)
            : base(pId)
        {
        }
        public SearchConfigVO Config
        {
            get { return _config; }
            set { _config = value; }
        }
        
        
        public UserVO User
        {
            get { return _user; }
            set { _user = value; }
        }
    }
}
