/*
 * Sends a password-reset e-mail. It fetches the configured notification event, fills its
 * recipients and sender from the module settings, and passes the address, user name and token URL
 * to Notify as the template model.
 */
using Welvolor.Notification;
using Dalnetix.SYTEVIA.Service.Settings;

namespace Dalnetix.SYTEVIA.Service.Notifications;

public class PasswordResetEmailAction
{
    public INotification Notification { get; set; }

    public string EventName { get; set; }

    public SyteviaSettingsProvider SyteviaSettingsProvider { get; set; }

    public void SendEmail(string email, string userName, string tokenUrl)
    {
        // The direct cast throws unless EventName resolves to an e-mail event.
        var ne = (EmailNotificationEvent)Notification.GetEvent(EventName);
        ne.To = new List<EmailAddress> { EmailAddress.Create(email) };
        var settings = SyteviaSettingsProvider.Settings;

        // When sending to clients is off, the user's address is dropped and only the non-blank
        // SendTo entries receive the mail.
        if(!settings.SendEmailToClient)
        {
            ne.To = settings.SendTo.Where(s => !string.IsNullOrWhiteSpace(s)).Select(x => EmailAddress.Create(x)).ToList();
        }

        ne.Bcc = settings.Bcc.Where(s => !string.IsNullOrWhiteSpace(s)).Select(x => EmailAddress.Create(x)).ToList();
        ne.From = EmailAddress.Create(settings.EmailFrom);
        ne.ReplyTo = new List<EmailAddress> { EmailAddress.Create(settings.EmailReplyTo) };

        var model = new { Email = email, TokenUrl = tokenUrl, UserName = userName };

        Notification.Notify(ne, model);
    }
}
