/*
 * Sets one order-wide noleg discount from gross-turnover tiers. The tiers of the order's template
 * or FSM type are listed in CalculatorMessage. The highest LevelFrom not above the gross total
 * sets the maximum discount, and the applied discount is capped to that maximum and copied to
 * every item.
 */
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.TransferOrder.Common
{
    public static class GlobalDiscountCalculationHelper
    {
        public static void CalculateGlobalDiscount(TransferOrderDto order, IList<DiscountByBruttoLevel> discounts)
        {
            // A tier applies when either its template or its FSM type matches, so both kinds can
            // mix in one list.
            var appliedDiscounts = discounts.Where(x => x.TemplateId == order.TemplateId || x.FSMTypeKey == order.Template.FSMTypeKey).ToList();

            order.CalculatorMessage = "Aktuálne obratové hranice:" + Environment.NewLine + 
                                      string.Join(Environment.NewLine, appliedDiscounts.Select(x=> $"{x.LevelFrom:N2}€ ... {x.Discount:N0}%"));

            // Gross is taken before any discount, as UnitPrice times Amount summed over the items.
            decimal localBruto = order.Items.Sum(x => x.UnitPrice * x.Amount);
            
            // Example: tiers at 1000 and 5000 with a gross of 800 reach no tier, so every item's
            // noleg discount and the summary are zeroed.
            if (appliedDiscounts == null || !appliedDiscounts.Any(x => x.LevelFrom <= localBruto))
            {
                foreach (TransferOrderItemDto item in order.Items)
                    item.DiscountNoleg = 0M;

                order.SummaryTotalDiscountPercentage = 0m;
                return;
            }


            // Example: a gross of 3000 with tiers at 1000 and 5000 selects the 1000 tier.
            var appliedMaxLevel = appliedDiscounts.Where(x => x.LevelFrom <= localBruto).Max(x => x.LevelFrom);

            // If several tiers share that level, the first one in list order wins.
            var max = appliedDiscounts.Where(c=> c.LevelFrom <= localBruto).ToList().First(x => x.LevelFrom == appliedMaxLevel);
            decimal itemDiscountNoleg = max.Discount;

            order.SummaryTotalDiscountPercentage = itemDiscountNoleg;
            order.MaximalDiscount = itemDiscountNoleg;

            // Example: an applied 5 with a maximum of 3 becomes 3, while an applied 2 stays 2.
            order.AppliedDiscount = order.AppliedDiscount > order.MaximalDiscount ? order.MaximalDiscount : order.AppliedDiscount;

            foreach (TransferOrderItemDto item in order.Items)
            {
                item.DiscountNoleg = order.AppliedDiscount;
            }
        }
    }
}
