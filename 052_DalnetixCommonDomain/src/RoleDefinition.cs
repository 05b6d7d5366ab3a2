using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Definition of a role: the application, section and action it grants.
	/// </summary>
	[Serializable]
	public class RoleDefinition : BaseObject
	{
		public RoleDefinition()
		{
			BeTypeNumber = 98;
			Roles = new List<Role>();
		}

		public virtual string Name { get; set; }
		public virtual string Description { get; set; }
		public virtual int Multiple { get; set; }
		public virtual DramerexType Application { get; set; }
		public virtual DramerexType Section { get; set; }
		public virtual DramerexType Action { get; set; }
		public virtual IList<Role> Roles { get; set; }

		/// <summary>
		/// Dotted code of the application, section and action keys, as RoleDto.Code gives it
		/// (e.g. "WinClient.TransferOrders.Edit").
		/// </summary>
		public virtual string Code
		{
			get { return string.Format("{0}.{1}.{2}", Application?.Key, Section?.Key, Action?.Key); }
		}
	}
}
