/*
 * Option without a rate that spreads value evenly: 120000 over 10 years gives 120000 / 120 = 1000.
 * Zero years makes the division non-finite.
 */
using System;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
    public class InvestmentTypeNone : InvestmentType
    {
        public override string Key => "INVESTMENT_NONE";

        public override string Name => "Strožok";

        public override void CalculateAmount(double value, double yearsOfInvestment)
        {
            MonthlyAmount = (int)Math.Round(value / (12 * yearsOfInvestment), 0);
        }
    }
}
