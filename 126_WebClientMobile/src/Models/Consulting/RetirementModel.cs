/*
 * Holds retirement inputs and result figures as plain decimals and two flags; it computes nothing,
 * so Real, Earlier and Incomes hold whatever callers assign.
 */
namespace WebClient.Mobile.Models.Consulting
{
    public class RetirementModel
    {
        public decimal Chd { get; set; }
        public decimal EarlierFor { get; set; }
        public bool WantEarlierRetirement { get; set; }
        public bool IncludeRentIncome { get; set; }
        public decimal Age { get; set; }
        public decimal MissingFor { get; set; }

        public decimal Real { get; set; }
        public decimal Earlier { get; set; }
        public decimal Incomes { get; set; }
    }
}
