// Stand-in for the GoSMS client's organization channel model (not served): one sending channel.
namespace TomasHorvath.GoSms.API.Model.Organization
{
    public class OrganizationChannel
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
