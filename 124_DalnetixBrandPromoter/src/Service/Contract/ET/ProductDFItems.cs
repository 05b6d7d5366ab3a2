/*
 * Exposes a shared dictionary table from Guid keys to lists of DFItemValueDto. ET resolves the
 * instance from the service locator on first access and returns that same stored instance
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.EnumerationTables;
using Dalnetix.Core.ServiceLocator;

namespace Dalnetix.BrandPromoter.Service.Contract.ET;

public class ProductDFItems : AbstractDictionaryTable<Guid, IList<DFItemValueDto>>
{
   private static ProductDFItems _tet; public static ProductDFItems ET { get { return LazyInitializer.EnsureInitialized(ref _tet, () => Dalnetix.Core.ServiceLocator.Locator.Get<ProductDFItems>()); } }

   static ProductDFItems()
   {
      StaticInitialize();
   }

   public static void StaticInitialize()
   {
   }
}
