/*
 * Exposes one shared GroupUsers table, which maps string keys to user lists. ET asks
 * ServiceLocator for it on first use, and LazyInitializer keeps a single instance even if threads
 * race.
 */
using System.Threading;
using System.Collections.Generic;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.Security.Service.Contract.ET
{
    public class GroupUsers : AbstractDictionaryTable<string, IList<UserDto>>
    {
        private static GroupUsers _tet;
        public static GroupUsers ET
        {
            get
            {
                LazyInitializer.EnsureInitialized(ref _tet, () => Dalnetix.Core.ServiceLocator.Locator.Get<GroupUsers>());
                return _tet;
            }
        }
    }
}
