/*
 * Imports items for the "Y_VYHODNOC_MS_SOUT" type from "Kusy" and "% MS". Unlike MarketShare, it
 * divides the share by 100.
 */
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using System.Data;

namespace Dalnetix.GrossToNet.Import
{
    public class MarketShareSellout : ItemsProvider
    {
        public override string DiscountTypeKey => "Y_VYHODNOC_MS_SOUT";

        protected override bool GetRow(DataRow row, G2NDiscountItemDto item)
        {
            var amount = GetInt(row, "Kusy");

            if (amount != null)
                item.Amount = (int)amount;

            var msPerc = GetDecimal(row, "% MS");

            // For example, a cell value of 25 is stored as 0.25.
            if (msPerc != null)
                item.MarketShare = (decimal)msPerc / 100;

            return true;
        }
    }
}
