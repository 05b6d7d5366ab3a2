/*
 * Fills each discount item's cost prices and totals discounts for sales data through a nested
 * result wrapper. Sales data that belongs to a chain in the configured excluded chains gets no
 * wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Common.Domain;

namespace Dalnetix.GrossToNet.Custom
{
    public class AccordSkCalculator : FentafenSkCalculator
    {

        public override void LoadCostPrice(G2NDiscountDto discount)
        {
            var roz = discount.RozhodneDatum;

            foreach (var item in discount.Items)
            {
                // Each item gets two cost prices from the discount's decision date: the last
                // argument false gives the normal price and true gives the auction price.
                item.CostPrice = GetDynamicCostPrice(item, roz, false);
                item.CostPriceAuction = GetDynamicCostPrice(item, roz, true);
            }
        }

        protected override CyroraCzCalculator.ResultWrapper GetWrapper(SalesData sd, List<CyroraCzCalculator.BaseDiscount> discounts)
        {
            var excludedChains = SettingsProvider.Settings.ExcludedChains;
            var ch = GetChainProfileId();
            // Returning null instead of a wrapper is how excluded-chain sales data is left out of
            // the result.
            if (IsInChain(sd, excludedChains, ch)) return null;

            return new AccordSKResultWrapper(this, sd, discounts);
        }

        protected class AccordSKResultWrapper : CyroraCzCalculator.ResultWrapper
        {
            public AccordSKResultWrapper(CyroraCzCalculator calculator, SalesData salesData, List<CyroraCzCalculator.BaseDiscount> discounts)
                : base(calculator, salesData, discounts)
            {
            }

            public override GrossToNet.Domain.GrossToNetResult CalculateTotal()
            {
                var glen = Results.Where(r => r.Type == "GLENSK0").ToList();
                decimal glenSlevy;
                // If any result has type GLENSK0, their discounts are summed and the
                // GLENSKD/GLENSKS lookup is skipped. Otherwise that lookup gives the value.
                if (glen.Any())
                {
                    glenSlevy = glen.Sum(r => r.Discount);
                }
                else
                {
                    glenSlevy = Get("GLENSKD", "GLENSKS");
                }

                // The GLENSKB/DORRILOR/E amount is added in both cases, so it is never replaced by
                // the GLENSK0 sum.
                var total = glenSlevy + Get("GLENSKB", "DORRILOR", "E");
                
                return new GrossToNet.Domain.GrossToNetResult()
                {
                    SalesData = SalesData,
                    Discount = total
                };
            }
        }

    }
}
