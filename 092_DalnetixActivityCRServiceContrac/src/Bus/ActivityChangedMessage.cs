/*
 * Defines the bus message sent when an activity changes: it carries the user, the activity and the
 * date span involved. It also defines the result and activity id pair that
 * StdQnrResultChangedMessage sends as a list. Each type has a parameterless constructor next to
 * the one that fills it, and the message's topic is fixed by the class.
 */
using PRIVONOR.Core.Messaging;

namespace Dalnetix.ActivityCR.Service.Contract.Bus
{
    public class ActivityChangedMessage : BasicMessage
    {
        public ActivityChangedMessage()
        { }

        /// <summary>
        /// The activity id comes in as a non-null Guid, so messages built here always carry one;
        /// the parameterless constructor leaves the nullable ActivityId null.
        /// </summary>
        public ActivityChangedMessage(Guid userid, Guid id, DateTime from, DateTime to) : this()
        {
            UserId = userid;
            ActivityId = id;
            DateFrom = from;
            DateTo = to;
        }

        /// <summary>
        /// Rabbit routingKey
        /// </summary>
        public override string Topic
        {
            get => "activity.changed";
            // The setter throws its value away, so a topic set by a caller or deserializer is
            // ignored and every instance of this class reports the same key.
            set { }
        }

        public Guid UserId { get; set; }
        public Guid? ActivityId { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
    }

    public class ResultWithActivityId
    {
        public ResultWithActivityId() { }

        public ResultWithActivityId(Guid resultId, Guid activityId)
        {
            ResultId = resultId;
            ActivityId = activityId;
        }

        public Guid ResultId { get; set; }
        public Guid ActivityId { get; set; }
    }
}
