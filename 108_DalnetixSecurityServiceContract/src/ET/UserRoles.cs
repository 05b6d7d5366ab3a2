/*
 * Exposes one shared UserRoles table, which maps string keys to role lists. ET asks ServiceLocator
 * for it once, and LazyInitializer keeps whichever instance is stored first.
 */
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract.DTO;
using System.Collections.Generic;
using System.Threading;

namespace Dalnetix.Security.Service.Contract.ET
{
    public class UserRoles : AbstractDictionaryTable<string, IList<RoleDto>>
    {
        private static UserRoles _tet;
        public static UserRoles ET
        {
            get
            {
                LazyInitializer.EnsureInitialized(ref _tet, () => Dalnetix.Core.ServiceLocator.Locator.Get<UserRoles>());
                return _tet;
            }
        }
    }
    }
