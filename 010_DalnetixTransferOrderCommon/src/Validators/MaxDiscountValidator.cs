/*
 * Sets the order's IsValid flag from its items' discounts against the template limits and returns
 * it; null orders fail and orders without items are marked invalid.
 */
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;
using System.Linq;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public class MaxDiscountValidator : BaseSimpleValidator
    {
        public IManageOrderService OrderService { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            TransferOrderDto order = objectToValidate as TransferOrderDto;

            if (order == null)
                return false;

            if (order.Items == null || order.Items.Count <= 0)
            {
                order.IsValid = false;
            }
            else
            {
                // Each item is matched to the first template item with the same ProductId, and
                // without one both limits default to 99.99. An item breaks the rule only if
                // DiscountNoleg is above MaxDiscount and Discount is above
                // MaxDiscountBySalesDiscount: with limits 10 and 5, discounts 12 and 4 pass, while
                // 12 and 6 fail.
                order.IsValid = !order.Items
                    .Select(item => new
                    {
                        item,
                        ti = order.Template.Items.FirstOrDefault(ti => ti.ProductId == item.ProductId)
                    })
                    .Select(b => new
                    {
                        b,
                        maxDiscount = b.ti == null ? 99.99m : b.ti.MaxDiscount
                    })
                    .Select(b => new
                    {
                        b,
                        maxDiscountBySalesDiscount = b.b.ti == null ? 99.99m : b.b.ti.MaxDiscountBySalesDiscount
                    })
                    .Where(b => (b.b.b.item.DiscountNoleg > b.b.maxDiscount && b.b.b.item.Discount > b.maxDiscountBySalesDiscount))
                    .Select(b => b.b.b.item).Any();
            }

            return order.IsValid;
        }
    }
}
