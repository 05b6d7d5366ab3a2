/*
 * Describes one kind of notification: a name, an email string, a message template, an optional
 * attachment print template and two flags. New instances get a fresh Guid unless an id is
 * supplied.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class NotificationTypeVO : BaseVO
    {
        public NotificationTypeVO()
        {
            Id = Guid.NewGuid();
        }
        public NotificationTypeVO(Guid pId)
        {
            Id = pId;
        }

        public string Name { get; set; }
        public string Emails { get; set; }
        public welvolor.dalnetix.Core.Values.NotificationTemplateVO NotificationTemplate { get; set; }
        public welvolor.dalnetix.Core.Values.PrintTemplateVO AttachmentTemplate { get; set; }
        public bool PreviewAttachment { get; set; }
        public bool NotifyReporter { get; set; }
    }
}
