/*
 * Exposes a shared dictionary table from Guid keys to product group lists, resolved once through
 * the service locator by ET.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Core.ServiceLocator;
namespace Dalnetix.BrandPromoter.Service.Contract.ET;

public class PromotedProductGroups : AbstractDictionaryTable<Guid, IList<ProductGroupDto>>
{
   private static PromotedProductGroups _tet; public static PromotedProductGroups ET { get { return LazyInitializer.EnsureInitialized(ref _tet, () => Dalnetix.Core.ServiceLocator.Locator.Get<PromotedProductGroups>()); } }

   /// <summary>
   /// The static constructor runs StaticInitialize once, before the type is first used.
   /// </summary>
   static PromotedProductGroups()
   {
      StaticInitialize();
   }

   public static void StaticInitialize()
   {
   }
}
