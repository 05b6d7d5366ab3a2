/*
 * Bus message that lists result ids with their activity ids under the fixed topic
 * stdqnrresult.changed, and records when it was created.
 */
using PRIVONOR.Core.Messaging;

namespace Dalnetix.ActivityCR.Service.Contract.Bus
{
    public class StdQnrResultChangedMessage : BasicMessage
    {
        public StdQnrResultChangedMessage() : base()
        {
            // Both constructors pass through here, so every instance is stamped with local server
            // time, not UTC.
            DateCreated = DateTime.Now;
        }

        public StdQnrResultChangedMessage(List<ResultWithActivityId> resultWithActivityId) : this()
        {
            // The list reference is stored as given, not copied, and a null argument leaves
            // ResultWithActivityIds null.
            ResultWithActivityIds = resultWithActivityId;
        }

        public override string Topic
        {
            get => "stdqnrresult.changed";
            set { }
        }

        public List<ResultWithActivityId> ResultWithActivityIds { get; set; }
        public DateTime DateCreated { get; set; }
    }
}
