/*
 * Persistent notification event entity with severity, name, key, data and template id. The
 * constructor fixes its type number and starts severity at zero.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Notification.Domain
{
	public class Event : BaseObject
	{
		public Event()
		{
			BeTypeNumber = 4003;
			Severity = 0;
		}
		#region Properties

		public virtual int Severity { get; set; }
		public virtual string Name { get; set; }
		public virtual string Key { get; set; }
		public virtual string Data { get; set; }
		public virtual Guid TemplateId { get; set; }

		#endregion

	}
}
