/*
 * Notification contract extended with a method that builds template text from a notification
 * template DTO.
 */
using Welvolor.Notification;
using Dalnetix.Common.Service.Contract.Notification;

namespace Dalnetix.Notification
{
    public interface ICustomizableNotification : INotification
    {
        string AssembleTemplate(NotificationTemplateDto dto);
    }
}
