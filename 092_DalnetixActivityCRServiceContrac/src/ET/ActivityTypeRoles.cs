/*
 * Dictionary table that stores entry lists under role ids but is read per user. The indexer takes
 * a user id, asks the security service for that user's roles, keeps those whose Code equals
 * RoleName, and merges the lists stored under their ids. The single instance comes from the
 * service locator on the first read of ET. RoleName and SecurityService must be set on it before
 * the indexer is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.ActivityCR.Service.Contract.ET
{
    public class ActivityTypeRoles : AbstractDictionaryTable<Guid, IList<OrderedKeyNameWithValidityDto>>
    {
        private static ActivityTypeRoles _tet;

        public string RoleName { get; set; }

        public ISecurityService SecurityService { get; set; }

        public static ActivityTypeRoles ET
        {
            get
            {
                // EnsureInitialized calls the locator only while _tet is null; in a race the
                // factory may run more than once, but only one instance is kept.
                _tet = LazyInitializer.EnsureInitialized(ref _tet, () => Dalnetix.Core.ServiceLocator.Locator.Get<ActivityTypeRoles>());
                return _tet;
            }
        }

        /// <summary>
        /// The static constructor only calls the empty StaticInitialize hook.
        /// </summary>
        static ActivityTypeRoles()
        {
            StaticInitialize();
        }

        public static void StaticInitialize()
        {
        }

        /// <summary>
        /// The key is a user id, not a role id, so this indexer never returns the entry stored
        /// under the key itself; stored lists are reached through TryGetValue with role ids.
        /// </summary>
        public override IList<OrderedKeyNameWithValidityDto> this[Guid key]
        {
            get
            {
                // The user's Login is read at once, so GetUser must return a user for the given
                // id.
                var user = SecurityService.GetUser(key);
                var userRoles = SecurityService.GetUserRoles(user.Login);

                List<OrderedKeyNameWithValidityDto> result = new List<OrderedKeyNameWithValidityDto>();

                IList<OrderedKeyNameWithValidityDto> data;

                // Code is compared exactly and case-sensitively with RoleName; if RoleName is
                // null, only roles with a null Code match.
                foreach (var userRole in userRoles.Where(x => x.Code == RoleName).ToList())
                {
                    // As an out parameter, data is reassigned on every call, and the null check
                    // skips roles that yield no list.
                    TryGetValue(userRole.Id, out data);
                    if (data != null)
                    {
                        result.AddRange(data);
                    }
                }
                // Distinct uses the entries' own equality, so duplicates are dropped only where
                // that type treats them as equal. For example, two matching roles that list the
                // same entry object give it once.
                return result.Distinct().ToList();
            }
        }
    }
}
