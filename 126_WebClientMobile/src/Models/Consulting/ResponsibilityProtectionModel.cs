/*
 * Carries four independent boolean choices and is marked with ISupportsLogging.
 */
using Dalnetix.Core.Dto;

namespace WebClient.Mobile.Models.Consulting
{
    public class ResponsibilityProtectionModel : ISupportsLogging
    {
        public bool NormalCivilLive { get; set; }
        public bool RespForProperty { get; set; }
        public bool LawProtection { get; set; }
        public bool EmployerProtection { get; set; }
    }
}
