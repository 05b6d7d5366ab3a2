/*
 * Sends one SMS through the GoSms API on each Send call. The payload becomes the message text, and
 * a new connector authenticates for every call. The account's channel is picked by name, and the
 * single recipient comes from the ChannelMessageDataAdapter. In development the recipient is
 * replaced with a fixed number before sending.
 */
using Welvolor.Notification;
using Serilog;
using Spring.Util;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TomasHorvath.GoSms.API;
using TomasHorvath.GoSms.API.Model;
using TomasHorvath.GoSms.API.Model.Organization;
using PRIVONOR.Configuration;

namespace Dalnetix.Notification.Sms
{
    public class GoSmsChannel : IChannel
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<GoSmsChannel>();
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string ClientChannel { get; set; } = "AFP";

        public void Send(object data, INotificationEvent ne, IDataAdapter da)
        {
            string message;
            // Byte payloads are decoded as UTF-8; anything other than bytes or a string leaves
            // message null and fails the assertion below.
            if (data is Byte[])
            {
                message = Encoding.UTF8.GetString((byte[])data);
            }
            else
            {
                message = data as string;
            }
            AssertUtils.ArgumentNotNull(message, "data");
            AssertUtils.ArgumentNotNull(ne, "event");
            AssertUtils.ArgumentNotNull(da, "adapter");

            var baseUrl = "https://app.gosms.cz";
            var clientId = ClientId;
            var secret = ClientSecret;
            var clientchan = ClientChannel;

            var connector = new GoSmsConnector(baseUrl, clientId, secret, useRecepientFilter: true, null);
            connector.GetAppToken("user");
            var info = connector.GetOrganizationInfo();
            var sms = new SmsMessage();
            // The organization must have a channel whose name matches ClientChannel, ignoring
            // case; otherwise FirstOrDefault returns null and reading id throws.
            sms.Channel = info.channels.Where(x => clientchan.Equals(x.name, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault().id;
            sms.Message = message;

            var chda = da as ChannelMessageDataAdapter;

            AssertUtils.ArgumentNotNull(chda, "adapter");

            // Only one recipient per message is allowed, and an empty list also fails, since First
            // throws when there is nothing to take.
            if (chda.GetRecipients().Count() > 1)
            {
                throw new NotSupportedException();
            }

            sms.Recipients = chda.GetRecipients().First();

            // Only development differs, because its recipient is overwritten; every other
            // environment sends to the real recipient.
            if (AppConfiguration.IsProduction == false)
            {
                if (AppConfiguration.IsDevelopment == true)
                {
                    sms.Recipients = "+420123456789";
                    connector.SendSMS(sms);
                }
                else
                {
                    connector.SendSMS(sms);
                }
            }
            else
            {
                connector.SendSMS(sms);
            }
        }

        /// <summary>
        /// Decomposes characters and drops the non-spacing marks, so "Žluť" becomes "Zlut".
        /// </summary>
        private static string RemoveDiacritics(string s)
        {
            //https://stackoverflow.com/questions/249087/how-do-i-remove-diacritics-accents-from-a-string-in-net?noredirect=1&lq=1
            s = s.Normalize(NormalizationForm.FormD);
            var sb = new StringBuilder();

            for (int k = 0; k < s.Length; k++)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(s[k]) != UnicodeCategory.NonSpacingMark)
                    sb.Append(s[k]);
            }

            return sb.ToString();
        }
    }
}
