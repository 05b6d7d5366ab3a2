// Stand-in for the GoSMS client's organization model (not served): the sending channels of the
// account. Lower-case names as the callers use them.
using System.Collections.Generic;

namespace TomasHorvath.GoSms.API.Model.Organization
{
    public class OrganizationInfo
    {
        public List<OrganizationChannel> channels { get; set; } = new List<OrganizationChannel>();
    }
}
