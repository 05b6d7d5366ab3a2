/*
 * Emails a transfer order through a named notification event. SendEmail looks up the event,
 * replaces its recipients with the single to address, and sets From only when the event has none.
 * It then sends the order as the notification data and returns true.
 */
using Welvolor.Notification;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Dalnetix.TransferOrder.Common
{
	[ExcludeFromCodeCoverage]
	public class MobileSendEmailProvider : ISendEmailProvider
	{
		public virtual INotification Notification { get; set; }

		public bool SendEmail(string eventName, TransferOrderDto data, string from, string to, List<string> replyTo)
		{
			EmailNotificationEvent emailNotificationEvent = Notification.GetEvent(eventName) as EmailNotificationEvent;
			emailNotificationEvent.To = new List<Welvolor.Notification.EmailAddress> { Welvolor.Notification.EmailAddress.Create(to) };
			if (emailNotificationEvent.From == null)
			{
				emailNotificationEvent.From = Welvolor.Notification.EmailAddress.Create(from);
			}
			Notification.Notify(emailNotificationEvent, data);
			return true;
		}
	}
}
