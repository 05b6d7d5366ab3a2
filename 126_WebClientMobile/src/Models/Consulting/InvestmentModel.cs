/*
 * Describes an investment by existence flag, id and text date, plus a nested PropertyModel created
 * in the constructor.
 */
using Dalnetix.Core.Dto;

namespace WebClient.Mobile.Models.Consulting
{
    public class InvestmentModel : ISupportsLogging
    {
        public InvestmentModel()
        {
            Property = new PropertyModel();
        }

        public bool Exists { get; set; }
        public Guid Id { get; set; }

        public string Date { get; set; }
        public DateTime? DateConverted
        {
            // A null Date reads as the current time, because TryMapDate returns DateTime.Now for
            // null.
            get { return Date.TryMapDate(); }
            set { if (value != null) Date = value.Value.TryMapDateValue(); }
        }


        public PropertyModel Property { get; set; }
    }
}
