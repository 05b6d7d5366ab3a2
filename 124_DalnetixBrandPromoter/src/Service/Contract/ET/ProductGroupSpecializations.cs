/*
 * Exposes a shared dictionary table from Guid keys to lists of product group specializations,
 * resolved through the service locator.
 */
using System;
using System.Threading;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using System.Collections.Generic;
using Dalnetix.Core.ServiceLocator;

namespace Dalnetix.BrandPromoter.Service.Contract.ET;

public class ProductGroupSpecializations : AbstractDictionaryTable<Guid, IList<ProductGroupSpecializationDto>>
{
   /// <summary>
   /// EnsureInitialized may run the factory on several threads at once, but only one result is
   /// stored and returned from then on.
   /// </summary>
   private static ProductGroupSpecializations _tet; public static ProductGroupSpecializations ET { get { return LazyInitializer.EnsureInitialized(ref _tet, () => Dalnetix.Core.ServiceLocator.Locator.Get<ProductGroupSpecializations>()); } }
   static ProductGroupSpecializations()
   {
      StaticInitialize();
   }

   public static void StaticInitialize()
   {
   }
}
