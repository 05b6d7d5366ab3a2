/*
 * Bond fund option that uses the InvestmentPa formula with the rate stored under its Key.
 */
namespace Dalnetix.Consulting.Business.RisksAndPensions
{
    public class InvestmentBondsFund : InvestmentPa 
    {
        public override string Key => "INVESTMENT_BONDS_FUND";

        public override string Name => "Dluhopisový fond";
    }
}
