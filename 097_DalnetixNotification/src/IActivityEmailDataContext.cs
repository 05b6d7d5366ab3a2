using System;

namespace Dalnetix.Notification
{
    public interface IActivityEmailDataContext
    {
        /// <summary>
        /// Gets or sets the activity id.
        /// </summary>
        /// <value>The activity id.</value>
        Guid? ActivityId { get; set; }
    }
}
