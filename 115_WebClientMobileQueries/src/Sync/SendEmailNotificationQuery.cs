/*
 * Sender and recipient strings, an event name and the TransferOrderDto the notification concerns.
 */
using Dalnetix.TOrder.Service.Contract.Dto;

namespace WebClient.Mobile.Queries.Sync
{
    public class SendEmailNotificationQuery
    {
        public string From { get; set; }
        public string To { get; set; }

        public string EventName { get; set; }
        public TransferOrderDto OrderData { get; set; }
    }
}
