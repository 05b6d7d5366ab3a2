using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Notification.Domain
{
	/// <summary>
	/// Entity used for storing notifications including their associated event.
	/// </summary>
	public class NotificationStore : BaseObject
	{
		public NotificationStore()
		{
			// Type number for stored notification records.
			BeTypeNumber = 4000;
		}

		#region Properties

		public virtual string Data { get; set; }
		public virtual DateTime? NofitifactionDate { get; set; }
		/// <summary>
		/// The event this stored notification belongs to.
		/// </summary>
		public virtual Event Event { get; set; }
		public virtual string To { get; set; }

		#endregion

	}
}
