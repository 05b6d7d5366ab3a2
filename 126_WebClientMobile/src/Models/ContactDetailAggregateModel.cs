/*
 * Gathers what a contact detail view needs at once: geo location, contact information, a social
 * flag, TgCount and a direct-edit permission.
 */
using WebClient.Mobile.Models.Contact;

namespace WebClient.Mobile.Models
{
    public class ContactDetailAggregateModel
    {
        public GeoLocationModel Geo { get; set; }
        public Dalnetix.Common.Service.Contract.Dto.ContactInformationDto ContactInformation { get; set; }
        public bool HasSocial { get; set; }
        public int TgCount { get; set; }
        public bool AllowDirectEdit { get; set; }
    }
}
