/*
 * Holds three configuration strings: a token server, a meet server and a customer.
 */
namespace Dalnetix.Social.Service.Contract.Dto
{
    public class VirtualRepSettingsDto
    {
        public string TokenServer { get; set; }
        public string MeetServer { get; set; }
        public string Customer { get; set; }
    }
}
