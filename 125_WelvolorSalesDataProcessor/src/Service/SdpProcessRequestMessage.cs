/*
 * Message with its Topic fixed to "sdp.processFiles"; the setter ignores any value assigned to it.
 */
using PRIVONOR.Core.Messaging;

namespace Welvolor.SalesDataProcessor.Service
{
    public class SdpProcessRequestMessage : BasicMessage
    {
        public override string Topic
        {
            get
            {
                return "sdp.processFiles";
            }
            set
            {
            }
        }
    }
}
