/*
 * Attaches a notification template to a trial; the parameterless constructor generates a new Guid,
 * while the other reuses the caller's id.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class TrialNotificationVO : BaseVO
    {
        public TrialNotificationVO()
        {
            Id = Guid.NewGuid();
        }
        public TrialNotificationVO(Guid pId)
        {
            Id = pId;
        }

        public TrialVO Trial { get; set; }
        public welvolor.dalnetix.Core.Values.NotificationTemplateVO Template { get; set; }
    }
}
