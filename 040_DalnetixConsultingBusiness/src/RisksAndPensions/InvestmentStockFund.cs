/*
 * Stock fund option that uses the InvestmentPa formula with the rate stored under its Key.
 */
namespace Dalnetix.Consulting.Business.RisksAndPensions
{
    public class InvestmentStockFund : InvestmentPa
    {
        public override string Key => "INVESTMENT_STOCK_FUND";

        public override string Name => "Akciový fond";
    }
}
