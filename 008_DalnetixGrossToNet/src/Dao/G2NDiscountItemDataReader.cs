/*
 * Turns each discount item into one row of 26 values chosen by ordinal, so the base reader can
 * stream a list of items into a bulk copy. Nulls returned here become database nulls in the base
 * class.
 */
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Server;
using Dalnetix.GrossToNet.Domain;
using System;
using System.Collections.Generic;

namespace Dalnetix.GrossToNet.Dao
{
    /// <summary>
    /// Exposes discount items as a forward-only reader for bulk saving into
    /// T0685_G2N_DISCOUNT_ITEM, in the column order of the item mapping: id, the common columns
    /// (add and change stamps, flag, origin, validity), the discount, product and distributor ids,
    /// then the item values.
    /// </summary>
    public class G2NDiscountItemDataReader : EnumerableDbDataReader<G2NDiscountItem>
    {
        public G2NDiscountItemDataReader(IEnumerable<G2NDiscountItem> list) : base(list)
        {
        }

        protected override object GetValue(G2NDiscountItem item, int ordinal)
        {
            switch (ordinal)
            {
                case 0: return item.Id;
                case 1: return item.Adddate;
                case 2: return item.Adduser;
                case 3: return item.Changedate;
                case 4: return item.Changeuser;
                // Flag and origin are written as their enum descriptions, not as their numeric
                // values.
                case 5: return DescribedEnumHelper<ObjectState>.GetDescriptionOf(item.Flag);
                case 6: return DescribedEnumHelper<ObjectOrigin>.GetDescriptionOf(item.Origin);
                case 7: return item.ValidFrom;
                case 8: return item.ValidTo;
                // A missing discount, product or distributor gives null, which the base reader
                // turns into a database null.
                case 9: return item.Discount?.Id;
                case 10: return item.Product?.Id;
                case 11: return item.Distributor?.Id;
                case 12: return item.DistributorInstitutionCode;
                case 13: return item.LoweredPrice;
                case 14: return item.FinancialBonus;
                case 15: return item.BonusAbsolut;
                case 16: return item.EstimatedAmount;
                case 17: return item.Amount;
                case 18: return item.Note;
                case 19: return item.MarketShare;
                case 20: return item.Surcharge;
                case 21: return item.SurchargeBonus;
                case 22: return item.TenderIsApplicable;
                case 23: return item.ConcurencyName;
                case 24: return item.ConcurencyPrice;
                case 25: return item.AuctionPrice;
                // The base GetValue already rejects ordinals outside 0 to 25, so this branch is
                // reached only through a direct call with such an ordinal.
                default: throw new ArgumentOutOfRangeException(nameof(ordinal), ordinal, "Field index out of range");
            }
        }

        /// <summary>
        /// Must equal the number of cases above; adding a column needs both a new case and a higher
        /// count.
        /// </summary>
        public override int FieldCount => 26;
    }
}
