/*
 * Reads the "FB" column into FinancialBonus. CombineItems copies that bonus onto an existing item,
 * recomputes its lowered price as the manufacturer price cut by that percentage, and zeroes both
 * surcharge-related fields.
 */
using System.Data;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.GrossToNet.Import
{
    public class FinancniBonus : NastaveniCeny
    {
        protected override bool GetRow(DataRow row, G2NDiscountItemDto item)
        {
            var fb = GetDecimal(row, "FB");

            if (fb != null)
                item.FinancialBonus = (decimal)fb;

            return true;
        }

        public override void CombineItems(G2NDiscountItemDto original, G2NDiscountItemDto update)
        {
            original.FinancialBonus = update.FinancialBonus;
            // For example, FinancialBonus 10 and CenaVyrobce 200 give (90 / 100) × 200 = 180.
            original.LoweredPrice = (((100 - original.FinancialBonus) / 100) * original.CenaVyrobce);
            original.DoplatekNadUhradu = 0;
            original.BonusPriDoplatku = 0;
        }
    }
}
