/*
 * Saving account option that uses the InvestmentPa formula with the rate stored under its Key.
 */
namespace Dalnetix.Consulting.Business.RisksAndPensions
{
    public class InvestmentSavingAccount : InvestmentPa
    {
        public override string Key => "INVESTMENT_SAVING_ACCOUNT";

        public override string Name => "Spořící účet";
    }
}
