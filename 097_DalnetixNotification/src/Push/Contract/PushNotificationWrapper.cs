/*
 * Per-recipient push payload built on a data context. It carries the recipient id, names,
 * free-form values and the related entity, which the push data adapter reads for title, author,
 * recipients and entity.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Templates;

namespace Dalnetix.Notification.Push.Contract
{
    public class PushNotificationWrapper : DalnetixDataContext, IPushMessageData
    {
        /// <summary>
        /// Starts as an empty dictionary, so callers can add entries without a null check.
        /// </summary>
        public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();

        public string Name { get; set; }

        public string ContextName { get; set; }
        
        public Guid To { get; set; }

        public string CreatedByName { get; set; }

        public EntityType RelatedEntityType { get; set; }

        public Guid RelatedEntityId { get; set; } 

        /// <summary>
        /// Sets only Name and To. The push service passes the recipient user's name and id here,
        /// then lets its configure callback fill in the rest.
        /// </summary>
        public static PushNotificationWrapper Create(Guid to, string name)
        {
            return new PushNotificationWrapper
            {
                Name = name,
                To = to
            };
        }
    }
}
