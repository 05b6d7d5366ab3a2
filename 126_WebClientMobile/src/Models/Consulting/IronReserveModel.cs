/*
 * Holds two flags and an optional decimal amount, and is marked with ISupportsLogging.
 */
using Dalnetix.Core.Dto;

namespace WebClient.Mobile.Models.Consulting
{
    public class IronReserveModel : ISupportsLogging
    {
        public bool WantSolve { get; set; }
        public bool SavingAcc { get; set; }
        public decimal? Value { get; set; }
    }
}
