/*
 * Base of each savings option. Key picks the rate from CalculationConstants, which is read again
 * on every Percent access, and CalculateAmount writes MonthlyAmount.
 */
namespace Dalnetix.Consulting.Business.RisksAndPensions
{
    public abstract class InvestmentType
    {
        public abstract string Key { get; }

        public abstract string Name { get; }

        public double Percent => CalculationConstants.Instance.GetConstant(Key);

        public int MonthlyAmount { get; set; }

        public abstract void CalculateAmount(double value, double yearsOfInvestment);
    }
}
