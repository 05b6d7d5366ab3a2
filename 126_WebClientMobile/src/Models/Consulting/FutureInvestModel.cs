/*
 * Stores a target, a value and a date kept as text, which DateConverted exposes as a DateTime.
 */
using Dalnetix.Core.Dto;

namespace WebClient.Mobile.Models.Consulting
{
    public class FutureInvestModel : ISupportsLogging
    {
        public FutureInvestModel()
        {
            Target = string.Empty;
        }

        public string Target { get; set; }
        public string Date { get; set; }
        public DateTime? DateConverted
        {
            // A null Date reads as null, and assigning null leaves Date unchanged.
            get { return Date == null ? null : Date.TryMapDate(); }
            set { if (value != null) Date = value.Value.TryMapDateValue(); }
        }
        public decimal Value { get; set; }
    }
}
