/*
 * Dictionary table mapping a Guid to a list of Guids. It can be reached through the lazily located
 * shared instance, or by constructing one with its own data adapter and cache.
 */
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dalnetix.TOrder.Service.Contract.ET
{
    public class ToTemplateDistributors : AbstractDictionaryTable<Guid, IList<Guid>>
    {
        private static ToTemplateDistributors _tet;
        public static  ToTemplateDistributors ET => LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<ToTemplateDistributors>());

        static ToTemplateDistributors()
        {
            StaticInitialize();
        }
        public ToTemplateDistributors()
        {
        }
        /// <summary>
        /// Assigns the adapter and cache to inherited members; the parameterless constructor leaves
        /// them to the base.
        /// </summary>
        public ToTemplateDistributors(IDictionaryDataAdapter<Guid, IList<Guid>> adapter, IEnumerationTableCache cache)
        {
            this.DataAdapter = adapter;
            this.Cache = cache;
        }
        public static void StaticInitialize()
        {
        }
    }
}
