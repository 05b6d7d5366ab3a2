/*
 * Imports items for the "X_VYHODNOC_MS_SIN" type, reading the piece count from "Kusy" and the
 * market share from "% MS". The share is expected as a fraction and is stored as a percentage.
 */
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using System;
using System.Data;

namespace Dalnetix.GrossToNet.Import
{
    public class MarketShare : ItemsProvider
    {
        public override string DiscountTypeKey => "X_VYHODNOC_MS_SIN";

        protected override bool GetRow(DataRow row, G2NDiscountItemDto item)
        {
            var amount = GetInt(row, "Kusy");

            if (amount != null)
                item.Amount = (int)amount;


            var msPerc = GetDecimal(row, "% MS");
            if (msPerc != null)
            {
                // Values above 1 are rejected, and a valid 0.25 is stored as 25.
                if (msPerc > 1)
                    throw new ArgumentException($"Soubor obsahuje % MS větší než 1. ({msPerc})");

                item.MarketShare = (decimal)msPerc * 100;
            }

            return true;
        }
    }
}
