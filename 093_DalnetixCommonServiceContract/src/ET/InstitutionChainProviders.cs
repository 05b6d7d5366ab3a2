/*
 * Declares a dictionary table that maps a Guid to a list of InstitutionDto, reached through ET. ET
 * takes its one instance from the service locator the first time it is read.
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

    public class InstitutionChainProviders : AbstractDictionaryTable<Guid, IList<InstitutionDto>>
    {
        static InstitutionChainProviders() 
        {
            StaticInitialize();
        }

        public static void StaticInitialize()
        {
        }

        #region Static Property _Tet
        private static InstitutionChainProviders _tet;
        public static InstitutionChainProviders ET
        {
            get
            {
                // Calls the locator only while _tet is null. In a race, just one result is kept.
                _tet = LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<InstitutionChainProviders>());
                return _tet;
            }
        }
        #endregion

    }
}
