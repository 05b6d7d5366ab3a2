/*
 * Combines the data and processing-info contexts, and redeclares Attachments with new as a list of
 * attachment DTOs.
 */
using Welvolor.Notification.Dto;
using Dalnetix.Templates;
using System.Collections.Generic;

namespace Dalnetix.Notification
{
    public interface IDalnetixNotificationDataContext : IDalnetixDataContext, IProcessingInfoDataContext
    {
        new IList<AttachmentDto> Attachments { get; set; }
    }
}
