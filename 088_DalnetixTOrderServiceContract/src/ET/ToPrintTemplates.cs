/*
 * Dictionary table mapping a Guid to a list of Guids, with a shared instance resolved lazily
 * through the service locator and stored in _tet.
 */
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dalnetix.TOrder.Service.Contract.ET
{
    public class ToPrintTemplates : AbstractDictionaryTable<Guid, IList<Guid>>
    {
        private static ToPrintTemplates _tet;
        public static ToPrintTemplates ET => LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<ToPrintTemplates>());
    }
}
