using Welvolor.Notification;
using System.Collections;
using System.Collections.Generic;

namespace Dalnetix.Notification
{
    /// <summary>
    /// Base channel event from which all channel events must be derived.
    /// </summary>
    public abstract class ChannelEvent : INotificationEvent
    {
        /// <summary>
        /// Gets or sets the id of this synthetic node
        /// </summary>
        public virtual string Id { get; set; }

        /// <summary>
        /// Gets or sets the template of this event. This is a template id.
        /// </summary>
        public virtual string Template { get; set; }

        /// <summary>
        /// Gets or sets the configuration. For sms-es or mms-es this is the launcher name, for emails the configuration stands for the sender address
        /// </summary>
        public virtual string Config { get; set; }

        /// <summary>
        /// Gets or sets the .NET type that implements  IDataAdapter
        /// </summary>
        public virtual string DataAdapterClass { get; set; }

        /// <summary>
        /// Gets or sets the .NET type that implements IChannel
        /// </summary>
        public virtual string ChannelClass { get; set; }

        /// <summary>
        /// Gets or sets the list od recipient adresses
        /// </summary>
        public virtual IList<string> To { get; set; }

        /// <summary>
        /// Each derived event returns a copy of itself, so settings can be changed per send without
        /// altering the configured event.
        /// </summary>
        public abstract INotificationEvent Clone();
    }
}
