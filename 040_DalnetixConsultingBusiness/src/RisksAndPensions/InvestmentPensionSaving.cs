/*
 * Pension savings option that maps the InvestmentPa result through three bands.
 */
using System;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
    public class InvestmentPensionSaving : InvestmentPa
    {
        public override string Key => "INVESTMENT_PENSION_SAVINGS";

        public override string Name => "Penzijní připojištění";

        public override void CalculateAmount(double value, double yearsOfInvestment)
        {
            base.CalculateAmount(value, yearsOfInvestment);

            // Above 1230, subtract 230, so 1500 gives 1270. Below 390, keep the value, so 300
            // stays 300. Otherwise use (s − 30) / 1.2, so 1000 gives 808.
            double s = MonthlyAmount;
            if (s > 1230) MonthlyAmount = (int)Math.Round(s - 230, 0);
            else if (s < 390) MonthlyAmount = (int)Math.Round(s, 0);
            else MonthlyAmount = (int)Math.Round((s - 30) / 1.2, 0);
        }
    }
}
