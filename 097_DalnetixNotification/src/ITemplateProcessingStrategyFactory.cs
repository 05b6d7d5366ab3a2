/*
 * Chooses a template processing strategy from the notification event and its data.
 */
using Welvolor.Notification;

namespace Dalnetix.Notification
{
    public interface ITemplateProcessingStrategyFactory
    {
        ITemplateProcessingStrategy GetStrategy(INotificationEvent ne, object data);
    }
}
