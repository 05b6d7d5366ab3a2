/*
 * Exposes one shared UserGroups table, which maps Guid keys to group lists. ET resolves it from
 * ServiceLocator on first use and reuses it for every later read.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.Security.Service.Contract.ET
{
    public class UserGroups : AbstractDictionaryTable<Guid, IList<GroupDto>>
    {
        private static UserGroups _tet;
        public static UserGroups ET
        {
            get
            {
                LazyInitializer.EnsureInitialized(ref _tet, () => Dalnetix.Core.ServiceLocator.Locator.Get<UserGroups>());
                return _tet;
            }
        }
    }
}
