/*
 * Carries an action token: the server URL, the user it is for and who shared it, a key and name,
 * optional start and end bounds, and an action name with a string payload.
 */
using System;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ActionTokenDto
    {
        public string ServerUrl { get; set; }
        public TokenUserDto User { get; set; }
        public TokenUserDto SharedBy { get; set; }
        public Guid NativeKey { get; set; }
        public string Name { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
        public string ActionName { get; set; }
        public string ActionPayload { get; set; }
    }
}
