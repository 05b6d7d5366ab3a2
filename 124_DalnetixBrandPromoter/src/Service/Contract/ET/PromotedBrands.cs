/*
 * Exposes a shared dictionary table from Guid keys to brand lists. ET resolves the instance from
 * the service locator on first access and returns that same stored instance afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Core.ServiceLocator;

namespace Dalnetix.BrandPromoter.Service.Contract.ET;

public class PromotedBrands : AbstractDictionaryTable<Guid, IList<BrandDto>>
{
   private static PromotedBrands _tet; public static PromotedBrands ET { get { return LazyInitializer.EnsureInitialized(ref _tet, () => Dalnetix.Core.ServiceLocator.Locator.Get<PromotedBrands>()); } }

   static PromotedBrands()
   {
      StaticInitialize();
   }

   public static void StaticInitialize()
   {
   }
}
