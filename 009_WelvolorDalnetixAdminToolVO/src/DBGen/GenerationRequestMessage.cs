using PRIVONOR.Core.Messaging;

namespace Welvolor.Dalnetix.AdminTool.VO.DBGen
{
    /// <summary>
    /// Message class to send database generation requests to the command line service.
    /// </summary>
    public class GenerationRequestMessage : BasicMessage
    {
        public GenerationRequestMessage() : base()
        {
        }

        /// <summary>
        /// Fixed topic, so every instance is routed to "dbgen".
        /// </summary>
        public override string Topic
        {
            get { return "dbgen"; }
            // Assignments are ignored on purpose so that the routing topic cannot change.
            set
            {
                // leave it blank, topic set! :)
            }
        }
    }
}
