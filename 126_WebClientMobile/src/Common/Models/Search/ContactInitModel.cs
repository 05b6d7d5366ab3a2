/*
 * Wraps the customer edit settings that a contact form starts from.
 */
using Dalnetix.TerritoryManagement.Contract.Settings;

namespace WebClient.Mobile.Common.Models.Search
{
    public class ContactInitModel
    {
        public CustomerEditSettings EditSettings { get; set; }
    }
}
