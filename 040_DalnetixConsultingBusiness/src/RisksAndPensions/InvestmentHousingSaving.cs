/*
 * Housing savings option that reworks the InvestmentPa result after adding 310 a year, spread
 * monthly.
 */
using System;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
    public class InvestmentHousingSaving : InvestmentPa
    {
        public override string Key => "INVESTMENT_HOUSING_SAVINGS";

        public override string Name => "Stavební spoření";

        public override void CalculateAmount(double value, double yearsOfInvestment)
        {
            base.CalculateAmount(value, yearsOfInvestment);

            var bonus = 310d;

            var total = MonthlyAmount + (bonus / 12);

            // With a base of 1500, the total is 1525.83, not above 1833.33, so 1525.83 / 1.10
            // rounds to 1387. With a base of 2000, the total is 2025.83, so 2025.83 − 166.67
            // rounds to 1859.
            if (total > 22000 / 12d)
            {
                MonthlyAmount = (int)Math.Round(total - (2000 / 12d), 0);
            }
            else
            {
                MonthlyAmount = (int)Math.Round(total / 1.10, 0);
            }
        }
    }
}
