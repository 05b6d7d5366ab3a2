using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;

namespace Welvolor.Dalnetix.AdminTool.VO.UserProfiles
{
	/// <summary>
	/// Links a role to a UP group with an access target and a read/write right. It can also link a
	/// user group.
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("UP Right")]
	public class UPRightVO : BEVO
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public UPRightVO()
			: base()
		{
			this.Id = Guid.NewGuid();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pId">Id</param>
		public UPRightVO(Guid pId)
			: base()
		{
			this.Id = pId;
		}

		/// <summary>
		/// Role
		/// </summary>
		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public ATRoleVO Role { get; set; }

		/// <summary>
		/// UP Group
		/// </summary>
		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public UPGroupVO UPGroup { get; set; }

		/// <summary>
		/// User group
		/// </summary>
		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public ATGroupVO UserGroup { get; set; }

		/// <summary>
		/// Access target e.g Users, Organisational Units
		/// </summary>
		[Synchronization()]
		public UPAccessType AccessTarget { get; set; }

		/// <summary>
		/// Right status.
		/// </summary>
		[Synchronization()]
		public UPReadWrite Right { get; set; }

		/// <summary>
		/// Name
		/// </summary>
		public string Name
		{
			get
			{
				// Example: group "Cars" and role "Admin" give "Cars <-- Admin". A missing side
				// appears as an empty string.
				return this.UPGroupName + " <-- " + this.RoleName;
			}
		}

		/// <summary>
		/// Role name.
		/// </summary>
		public string RoleName
		{
			get
			{
				if (this.Role != null)
				{
					return this.Role.Name;
				}
				return String.Empty;
			}
		}

		/// <summary>
		/// UP Group name.
		/// </summary>
		public string UPGroupName
		{
			get
			{
				if (this.UPGroup != null)
				{
					return this.UPGroup.Name;
				}
				return String.Empty;
			}
		}

		/// <summary>
		/// User group name.
		/// </summary>
		public string UserGroupName
		{
			get
			{
				if (this.UserGroup != null)
				{
					return this.UserGroup.Name;
				}
				// Unlike the other name properties, a missing user group shows the text of
				// UPAccessType.None, not an empty string.
				return UPAccessType.None.ToString();
			}
		}

		/// <summary>
		/// Creates a new copy of the specified instance.
		/// </summary>
		/// <param name="pItemToClone">Item to clone</param>
		/// <returns>Clone.</returns>
		public static UPRightVO Clone(UPRightVO pItemToClone)
		{
			// Always gets a fresh Id. Clone(bool) restores this right's Id when asked.
			UPRightVO clone = new UPRightVO();
			clone.AccessTarget = pItemToClone.AccessTarget;
			if (pItemToClone.UPGroup != null) clone.UPGroup = (UPGroupVO)pItemToClone.UPGroup.Clone(true);
			clone.Right = pItemToClone.Right;
			if (pItemToClone.Role != null) 
			{
				clone.Role = (ATRoleVO)pItemToClone.Role.Clone(true);
				// Sets the Id again on the role clone after Clone(true).
				clone.Role.Id = pItemToClone.Role.Id;
			}
			if (pItemToClone.UserGroup != null) clone.UserGroup = (ATGroupVO)pItemToClone.UserGroup.Clone(true);
			return clone;
		}
	
		/// <summary>
		/// Creates a copy of this VO.
		/// </summary>
		/// <param name="pCloneId">Clone id</param>
		/// <returns>New VO that contains all values from the this instance.</returns>
		public override AtVO Clone(bool pCloneId)
		{
			UPRightVO clone = UPRightVO.Clone(this);
			if (pCloneId == true)
			{
				clone.Id = this.Id;
			}
			return clone;
		}

	}
}
