/*
 * Balanced fund option that uses the InvestmentPa formula with the rate stored under its Key.
 */
namespace Dalnetix.Consulting.Business.RisksAndPensions
{
    public class InvestmentBalancedFund : InvestmentPa
    {
        public override string Key => "INVESTMENT_BALANCED_FUND";

        public override string Name => "Vyvážený fond";
    }
}
