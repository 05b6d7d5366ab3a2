/*
 * Computes the yearly annuity-due deposit that reaches value at rate Percent after
 * yearsOfInvestment years, divides it by 12 and rounds it. A zero rate gives 0/0.
 */
using System;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
    public abstract class InvestmentPa : InvestmentType
    {
        public override void CalculateAmount(double value, double yearsOfInvestment)
        {
            MonthlyAmount = (int)Math.Round((value / 12) / ((1 + Percent) * ((Math.Pow(1 + Percent, yearsOfInvestment) - 1) / Percent)), 0);
        }
    }
}
