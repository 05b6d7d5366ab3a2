using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Role of a user; what it allows is given by its RoleDefinition.
	/// </summary>
	[Serializable]
	public class Role : BaseObject
	{
		public Role()
		{
			BeTypeNumber = 96;
		}

		public virtual string Name { get; set; }
		public virtual string Description { get; set; }
		public virtual RoleDefinition RoleDefinition { get; set; }
	}
}
