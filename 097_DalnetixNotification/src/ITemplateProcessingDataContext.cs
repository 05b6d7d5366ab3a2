/*
 * Data context for template processing. It holds the notification template, collects rendered
 * template parts by part type, and records which processing type applies.
 */
using Dalnetix.Common.Service.Contract.Notification;
using Welvolor.Templates;

namespace Dalnetix.Notification
{
    public interface ITemplateProcessingDataContext : IProcessingTypeAware
    {
        /// <summary>
        /// Gets or sets the template.
        /// </summary>
        /// <value>The template.</value>
        NotificationTemplateDto Template { get; set; }
        void AddTemplatePart(string r, NotificationTemplatePartDto.PartType type);
        void SetProcessingType(ProcessingType processingType);
    }


}
