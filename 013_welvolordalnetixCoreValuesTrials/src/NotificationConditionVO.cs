/*
 * Ties a trial question to a notification type through an expression and a value. Both are held as
 * plain strings, and nothing here parses or checks them.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class NotificationConditionVO : BaseVO
    {
        public NotificationConditionVO()
        {
            Id = Guid.NewGuid();
        }
        public NotificationConditionVO(Guid pId)
        {
            Id = pId;
        }

        public string Value { get; set; }
        public string Expression { get; set; }
        public TrialQuestionVO TrialQuestion { get; set; }
        public NotificationTypeVO NotificationType { get; set; }
    }
}
