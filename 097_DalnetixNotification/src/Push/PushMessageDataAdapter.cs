/*
 * Adapts push notification data for the notification pipeline. SetData stores the incoming context
 * both as Context and as Data. The getters read Data as a PushNotificationWrapper for title,
 * author and related entity, or as any IPushMessageData for the single recipient. They fall back
 * to empty strings or null when the data has another type.
 */
using System;
using System.Collections.Generic;
using Welvolor.Templates;
using Welvolor.Notification;
using Spring.Util;
using Dalnetix.Core.Dto;

namespace Dalnetix.Notification.Push
{
	public class PushMessageDataAdapter : IDalnetixDataAdapter
	{
        private object m_data;
        private SmsEvent m_event;

        public PushMessageDataAdapter()
        {
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public virtual object Data
        {
            get { return m_data; }
            set
            {
                // Null is rejected with ArgumentNullException, so SetData with null has already
                // set Context to null when it throws.
                AssertUtils.ArgumentNotNull(value, "data");
                m_data = value;
            }
        }

        public virtual INotificationEvent Event
        {
            get { return m_event; }
            // Only SmsEvent instances are kept; assigning any other INotificationEvent stores
            // null, and the getter then returns null.
            set { m_event = value as SmsEvent; }
        }

        public IDalnetixNotificationDataContext Context { get; set; }

        public virtual ProcessingInfo GetRenderSettings()
        {
            return new ProcessingInfo();
        }

        public virtual string GetTitle()
        {
            var wrapper = m_data as Contract.PushNotificationWrapper;
            // Title comes from ContextName and author from CreatedByName; both are empty strings
            // when Data is not a wrapper.
            return wrapper == null ? "" : wrapper.ContextName;
        }

        public virtual string GetAuthor()
        {
            var wrapper = m_data as Contract.PushNotificationWrapper;
            return wrapper == null ? "" : wrapper.CreatedByName;
        }

        public virtual IEnumerable<Guid> GetRecipients() 
        {
            var messageData = m_data as Contract.IPushMessageData;
            // Returns null, not an empty list, when Data carries no recipient; otherwise it
            // returns a one-element list holding the To id.
            return messageData == null ? null : new List<Guid> { messageData.To };
        }

        public virtual string GetRelatedEntityTypeName()
        {
            // Returns the enum name of the related entity, so Eforms gives "Eforms". A wrapper
            // whose type was never set gives "Undefined", and data that is not a wrapper gives an
            // empty string.
            return (m_data as Contract.PushNotificationWrapper)?.RelatedEntityType.ToString() ?? "";
        }

        public virtual Guid? GetRelatedEntityId()
        {
            // Null only when Data is not a wrapper.
            return (m_data as Contract.PushNotificationWrapper)?.RelatedEntityId;
        }

        public void SetData(IDalnetixNotificationDataContext data)
        {
            Context = data;
            // Data receives the same object, so the getters above see it only if it is a
            // PushNotificationWrapper or implements IPushMessageData.
            Data = data;
        }
    }

}
