/*
 * A dictionary table that maps a Guid key to a list of Guids, reached through a static instance
 * that is resolved lazily.
 */
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dalnetix.GrossToNet.Contract.ET
{
    public class G2NPrintTemplates : AbstractDictionaryTable<Guid, IList<Guid>>
    {
        private static G2NPrintTemplates _tet;
        public static G2NPrintTemplates ET
        {
            get
            {
                // EnsureInitialized calls the locator only while _tet is null. Concurrent first
                // calls may each run the factory, but only one result is kept.
                _tet = LazyInitializer.EnsureInitialized(ref _tet, () => ServiceLocator.Locator.Get<G2NPrintTemplates>());
                return _tet;
            }
        }
    }
}
