using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Read-only view of a role row with the keys of its application, section and action.
	/// </summary>
	[Serializable]
	public class RoleDetail : BaseObject
	{
		public RoleDetail()
		{
			BeTypeNumber = 96;
		}

		public virtual string Name { get; set; }
		public virtual string Description { get; set; }
		public virtual string DefinitionName { get; set; }
		public virtual string ApplicationKey { get; set; }
		public virtual string SectionKey { get; set; }
		public virtual string ActionKey { get; set; }
	}
}
