using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// The settings of the sales data processor: notification recipients, the mailbox files arrive
    /// in and how processed data is exported.
    /// </summary>
    public class Environment
    {
        public virtual int Id { get; set; }
        public virtual string CustomSalesExportScript { get; set; }
        public virtual string CustomDiscountExportScript { get; set; }
        public virtual string NotificationEmails { get; set; }
        public virtual string MailBox { get; set; }
        public virtual string MailPassword { get; set; }
        public virtual string ExportModeString { get; set; }
        public virtual string ExportClass { get; set; }
        public virtual Guid? NotificationRoleGroupId { get; set; }
        public virtual string ProcessErrorNotificationEmails { get; set; }
    }
}
