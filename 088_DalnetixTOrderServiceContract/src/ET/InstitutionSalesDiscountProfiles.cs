/*
 * Dictionary table mapping an institution Guid to a list of profile values, with a shared instance
 * resolved through the service locator.
 */
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dalnetix.TOrder.Service.Contract.ET
{
    /// <summary>
    /// Slovnik pro slevove profily instituci
    /// </summary>
    public class InstitutionSalesDiscountProfiles : AbstractDictionaryTable<Guid, IList<DFItemValueDto>>
    {
        private static InstitutionSalesDiscountProfiles _tet;
        /// <summary>
        /// LazyInitializer stores the located instance in _tet on first read; concurrent first
        /// reads may each call the locator, but only one result is kept.
        /// </summary>
        public static  InstitutionSalesDiscountProfiles ET => LazyInitializer.EnsureInitialized(ref _tet, () => Dalnetix.Core.ServiceLocator.Locator.Get<InstitutionSalesDiscountProfiles>());
        
        static InstitutionSalesDiscountProfiles()
        {
            StaticInitialize();
        }

        public static void StaticInitialize() 
        {
        }

    }
}
