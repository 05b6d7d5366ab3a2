/*
 * Adapts notification data for the SMS channel, mainly by working out the recipient list that
 * GoSmsChannel reads.
 */
using Welvolor.Notification;
using Welvolor.Templates;
using Dalnetix.Notification.Sms.Contract;
using Spring.Util;
using System.Collections.Generic;

namespace Dalnetix.Notification.Sms
{
    public class ChannelMessageDataAdapter : IDalnetixDataAdapter
    {
        public ChannelMessageDataAdapter()
        {

        }

        protected object m_data;

        public virtual object Data { get { return m_data; } set { AssertUtils.ArgumentNotNull(value, "data"); m_data = value; } }

        protected SmsEvent m_event;

        /// <summary>
        /// Any event that is not an SmsEvent is stored as null.
        /// </summary>
        public virtual INotificationEvent Event { get { return m_event; } set { m_event = value as SmsEvent; } }

        public IDalnetixNotificationDataContext Context { get; set; }
        public virtual ProcessingInfo GetRenderSettings()
        {
            return new ProcessingInfo();
        }
        /// <summary>
        /// Data that implements ISmsMessageData yields its single To; otherwise the recipients come
        /// from the event, which must then be set.
        /// </summary>
        public virtual IEnumerable<string> GetRecipients()
        {
            var smsData = m_data as Contract.ISmsMessageData;

            if (smsData == null)
            {
                return m_event.To;
            }

            IList<string> rv = new List<string>() { smsData.To };
            return rv;
        }

        /// <summary>
        /// The same context object becomes both Context and Data, so Data's null check applies to
        /// it.
        /// </summary>
        public void SetData(IDalnetixNotificationDataContext data)
        {
            this.Context = data;
            this.Data = data;
        }
    }
}
