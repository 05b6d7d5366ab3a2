/*
 * Dictionary table of entry lists stored under role ids and read per user. The indexer takes a
 * user id, gets the user's roles from the security service, keeps those whose Code equals
 * RoleName, and merges the lists stored under those role ids. The one instance is taken from the
 * service locator on the first read of ET. RoleName and SecurityService must be set before the
 * indexer is read.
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
    public class PrintTemplateRoles : AbstractDictionaryTable<Guid, IList<OrderedKeyNameWithValidityDto>>
    {
        private static PrintTemplateRoles _tet;

        public string RoleName { get; set; }

        public ISecurityService SecurityService { get; set; }

        public static PrintTemplateRoles ET
        {
            get
            {
                // The factory runs only while _tet is null; if first reads race, it may run more
                // than once, but a single instance is stored.
                _tet = LazyInitializer.EnsureInitialized(ref _tet, () => Dalnetix.Core.ServiceLocator.Locator.Get<PrintTemplateRoles>());
                return _tet;
            }
        }

        /// <summary>
        /// The static constructor only calls the empty StaticInitialize hook.
        /// </summary>
        static PrintTemplateRoles()
        {
            StaticInitialize();
        }

        public static void StaticInitialize()
        {
        }

        /// <summary>
        /// Takes a user id, not a role id, so the entry stored under the key itself is never
        /// returned; role lists are read with TryGetValue.
        /// </summary>
        public override IList<OrderedKeyNameWithValidityDto> this[Guid key]
        {
            get
            {
                // Login is read straight away, so GetUser must return a user for this id.
                var user = SecurityService.GetUser(key);
                var userRoles = SecurityService.GetUserRoles(user.Login);

                List<OrderedKeyNameWithValidityDto> result = new List<OrderedKeyNameWithValidityDto>();

                IList<OrderedKeyNameWithValidityDto> data;

                // Exact, case-sensitive match of Code against RoleName; a null RoleName matches
                // only roles with a null Code.
                foreach (var userRole in userRoles.Where(x => x.Code == RoleName).ToList())
                {
                    // Being an out parameter, data is reassigned on each pass, and roles that
                    // yield no list are skipped by the null check.
                    TryGetValue(userRole.Id, out data);
                    if (data != null)
                    {
                        result.AddRange(data);
                    }
                }
                // Duplicates are removed by the entries' own equality; an entry object listed
                // under two matching roles appears once.
                return result.Distinct().ToList();
            }
        }
    }
}
