/*
 * Describes a property by id, amount, type, use and methods; Type and Use start empty, while the
 * Method list starts null.
 */
using Dalnetix.Core.Dto;

namespace WebClient.Mobile.Models.Consulting
{
    public class PropertyModel : ISupportsLogging
    {
        public PropertyModel()
        {
            Use = string.Empty;
            Type = string.Empty;
        }

        public Guid Id { get; set; }
        public decimal Amount { get; set; }
        public List<string> Method { get; set; }
        public string Type { get; set; }
        public string Use { get; set; }
        public bool Exists { get; set; }
    }
}
