/*
 * Pairs the support section's data with a flag that says whether to show it.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace WebClient.Mobile.Models.Home
{
    public class SupportInformationModel
    {
        public bool SupportSectionVisible { get; set; }
        public SupportInformationDto SupportSectionData { get; set; }
    }
}
