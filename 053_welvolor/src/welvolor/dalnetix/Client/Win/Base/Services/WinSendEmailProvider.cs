/*
 * Sends a transfer-order email notification by calling the Sync/SendEmailNotification REST service
 * through a MobileProxy and passing back the service's boolean reply.
 */
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TransferOrder.Common;
using System.Collections.Generic;
using Welvolor.Dalnetix.Common;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
    public class WinSendEmailProvider : ISendEmailProvider
    {
        public bool SendEmail(string eventName, TransferOrderDto data, string from, string to, List<string> replyTo)
        {
            // Blocks on proxy creation; if no proxy is created, SendEmail returns false without
            // contacting the service.
            var mobileProxy = MobileProxy.Create().Result;
            if (mobileProxy == null)
                return false;
            // Only the sender, the recipient, the order data and the event name go into the query
            // sent to the service.
            return mobileProxy
                .CallRestService<bool>("Sync/SendEmailNotification",
                   new WebClient.Mobile.Queries.Sync.SendEmailNotificationQuery
                   {
                       From = from,
                       To = to,
                       OrderData = data,
                       EventName = eventName
                   });
        }
    }
}
