/*
 * Declares a dictionary table that maps a Guid to a list of strings. Callers reach the single
 * instance through the static ET property, which asks the service locator for it the first time it
 * is read.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class ContactDeniedActions : AbstractDictionaryTable<Guid, IList<string>>
    {
        static ContactDeniedActions()
        {
            StaticInitialize();
        }

        public static void StaticInitialize()
        {
        }
        #region Static Property _Tet
        private static ContactDeniedActions _tet;
        public static ContactDeniedActions ET
        {
            get
            {
                // EnsureInitialized runs the locator factory only while _tet is null. If threads
                // race, the factory may run more than once, but only one result is stored and
                // every caller gets that one.
                _tet = LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<ContactDeniedActions>());
                return _tet;
            }
        }
        #endregion
    }
}
