/*
 * Expands sales discount relations into one special offer DTO per product that is valid on a given
 * day. Only active discounts count. For dynamic templates, every product in the discount's product
 * group that is valid that day and enabled is used. For other templates, only active template
 * items whose product appears in the group for that day and is enabled are used. Product groups
 * and products are read from the ProductGroups.ET and Products.ET enumeration tables.
 */
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Dto.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;

namespace Dalnetix.TOrder.Service.Helper
{
  public class SpecialOffersHelper
  {
    /// <summary>
    /// Egy adott nap akciós árai
    /// </summary>
    /// <param name="date">Csak a dátum komponnenst vesszük figyelembe.</param>
    public IList<SpecialOfferDetailDto> GetSpecialOfferList(IEnumerable<SalesDiscountTorel> salesDiscountTorel, DateTime date)
    {
      IList<SpecialOfferDetailDto> list = new List<SpecialOfferDetailDto>();

      foreach (var sdt in salesDiscountTorel)
      {
        if (sdt.SalesDiscount.Flag == ObjectState.Active)
        {
          if (sdt.ToTemplate.TemplateType.Id == TransferOrderTypes.Dynamic.Id)
          {
            ProductGroupDto pgroup = ProductGroups.ET.FirstOrDefault(x => x.Id == sdt.SalesDiscount.ProductGroup.Id);
            if (pgroup != null && pgroup.Items != null)
            {
              // Comparing with date.Date drops the time, and both bounds are inclusive. For
              // example, 10:30 on a given day matches an item whose ValidFrom and ValidTo are both
              // that day.
              foreach (ProductGroupItemDto pval in pgroup.Items.Where(x => x.ValidFrom <= date.Date && x.ValidTo >= date.Date && x.Product != null && Products.ET[x.Product.Id].Enabled))
              {
                // A fresh DTO is made for each product, so one discount yields as many entries as
                // it has matching products.
                var spdto = sdt.SalesDiscount.CreateDto();
                spdto.ProductId = pval.Product.Id;
                list.Add(spdto);
              }
            }
          }
          else
          {
            ProductGroupDto pgroup = ProductGroups.ET.FirstOrDefault(x => x.Id == sdt.SalesDiscount.ProductGroup.Id);
            if (pgroup != null && pgroup.Items != null)
            {
              foreach (ToItem titem in sdt.ToTemplate.Items)
              {
                if (titem.Flag == ObjectState.Active)
                {
                  // Only the first group item matching the product and the date is checked for
                  // being enabled.
                  var pval = pgroup.Items.FirstOrDefault(x => x.Product != null && x.Product.Id == titem.Product.Id && x.ValidFrom <= date.Date && x.ValidTo >= date.Date);
                  if (pval != null && Products.ET[pval.Product.Id].Enabled)
                  {
                    var spdto = sdt.SalesDiscount.CreateDto();
                    // A product listed twice among the active template items gives two entries.
                    spdto.ProductId = titem.Product.Id;
                    list.Add(spdto);
                  }
                }
              }
            }
          }
        }
      }
      return list;
    }
  }
}
