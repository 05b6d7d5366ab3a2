using System;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// ActivityAttachment class
	/// </summary>
    public class ActivityAttachment : BusinessEntity
    {
		/// <summary>
		/// Default constructor
		/// </summary>
		public ActivityAttachment() { }

		/// <summary>
		/// Default constructor
		/// </summary>
        public ActivityAttachment(Guid id) { this.Id = id; }

		/// <summary>
		/// Activity
		/// </summary>
		public virtual Activity Activity { get; set; }

		/// <summary>
		/// AttachmentType
		/// </summary>
		public virtual string AttachmentType { get; set; }

		/// <summary>
		/// BinaryData for the attachment
		/// </summary>
		public virtual BinaryData BinaryData { get; set; }

		/// <summary>
		/// Given name of the file
		/// </summary>
		public virtual string Name { get; set; }
    }
}
