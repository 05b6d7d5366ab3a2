/*
 * Represents a queued e-mail style notification: subject, body, recipient, status, and scheduling
 * and sending dates. Every new instance gets a fresh Guid Id. Equality is decided only by the
 * numeric Identity, not by that Guid.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    public class NotificationJobVO : BEVO
    {
        public Int32? Identity { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public string To { get; set; }

        public NotificationStatus Status { get; set; }

        public DateTime? SentDate { get; set; }

        public DateTime ScheduleDate { get; set; }

        public DateTime AddDate { get; set; }

        public string AddUser { get; set; }

        public NotificationJobVO()
            : base()
        {
            // Clone also goes through this constructor, so a clone has a new Guid unless the
            // original Id is copied over it.
            this.Id = Guid.NewGuid();
        }

        public override AtVO Clone(bool pCloneId)
        {
            NotificationJobVO lNotification = new NotificationJobVO();
            // When pCloneId is false, Identity stays null and Id keeps the fresh Guid, giving a
            // copy that is not linked to the original record.
            if (pCloneId)
            {
                lNotification.Identity = Identity;
                lNotification.Id = Id;
            }
            lNotification.Subject = Subject;
            lNotification.Body = Body;
            lNotification.To = To;
            lNotification.Status = Status;
            lNotification.SentDate = SentDate;
            lNotification.ScheduleDate = ScheduleDate;
            lNotification.AddDate = AddDate;
            lNotification.AddUser = AddUser;
            return lNotification;
        }

        public override bool Equals(object obj)
        {
            NotificationJobVO lNotification = obj as NotificationJobVO;
            if (lNotification == null) return false;
            // Lifted nullable comparison: two notifications whose Identity is still null compare
            // equal, and any instance with a null Identity never equals one with a value.
            return (lNotification.Identity == Identity);
        }
    }
}
