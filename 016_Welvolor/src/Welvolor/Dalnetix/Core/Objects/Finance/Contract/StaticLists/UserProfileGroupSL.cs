/*
 * Singleton cache of user profile groups keyed by Id, built when Instance is first used; Reload
 * rebuilds the whole dictionary, and ToDictionary throws if two groups share an Id.
 */
using welvolor.dalnetix.Core.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists
{
    public class UserProfileGroupSL
    {
        public static readonly UserProfileGroupSL Instance = new UserProfileGroupSL();

        private UserProfileGroupSL()
        {
            Reload();
        }

        public void Reload()
        {
            var bo = new UserProfileGroupBO();
            Dictionary = bo.List().ToDictionary(c => c.Id, c => c);
        }

        public Dictionary<Guid, UserProfileGroupVO> Dictionary { get; set; }
    }
}
