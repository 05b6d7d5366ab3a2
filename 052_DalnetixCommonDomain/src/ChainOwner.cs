using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// ChainOwner class
	/// </summary>
    public class ChainOwner : BaseObject
    {

		/// <summary>
		/// Id of the user role
		/// </summary>
		public virtual Guid RoleId { get; set; }

		/// <summary>
		/// Whether to deny the user the access or not
		/// </summary>
		public virtual bool Deny { get; set; }

		/// <summary>
		/// Chain - KeyValue25
		/// </summary>
		public virtual string Chain { get; set; }

	}
}
