/*
 * Spring validator that checks each order item that has a sales discount id against the special
 * offers found for the order's template and UTC date. An item passes only if an offer with that id
 * has the item's product, covers the date (a null bound is open) and has the order's distributor
 * or no distributor. A single failing item fails the whole order, while a non-order object or an
 * order with no items is valid.
 */
using System.Linq;
using Spring.Validation;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Core.Dto;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public class SalesDiscountValidityValidator : BaseSimpleValidator
    {
        protected override bool Validate(object objectToValidate)
        {
            TransferOrderDto to = objectToValidate as TransferOrderDto;
            bool valid = true;
            if (to != null && to.Items != null && to.Items.Count > 0)
            {
                foreach (TransferOrderItemDto item in to.Items)
                {
                    if (item.SalesDiscountId != null)
                    {
                        var date = to.Date.Date.ToUtcDate();
                        var specialOffersList = SpecialOffers.ET[new DateIdKey() { Id = to.TemplateId, Date = date }];
                        specialOffersList = specialOffersList?.Where(x => 
                            x.ProductId == item.ProductId 
                            && (x.ValidFrom == null || x.ValidFrom <= date) 
                            && (x.ValidTo == null || x.ValidTo >= date) 
                            && (x.DistributorId == to.DistributorId || x.DistributorId == null)
                            ).ToList();
                        // A null lookup counts as invalid, and &= keeps iterating without
                        // short-circuiting the remaining items.
                        valid &= specialOffersList != null && specialOffersList.Any(x => x.Id == item.SalesDiscountId);
                    }
                }
            }
            return valid;
        }
    }
}
