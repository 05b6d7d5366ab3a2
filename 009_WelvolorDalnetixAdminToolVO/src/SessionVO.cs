/*
 * Records one user session: the user, a session string, start and end times, and the IP address.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable]
    public class SessionVO : _BaseVO
    {
        public Int32? Id { get; set; }
        public UserVO User { get; set; }
        public string Session { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public string IP { get; set; }

        public SessionVO() : base() { }
    }
}
