/*
 * Pairs the notified caller with the reason the notification ended.
 */
namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class NotificationResult
    {
        public CallerDto CallerId { get; set; }

        public NotificationEndReason NotificationEndReason { get; set; }
    }
}
