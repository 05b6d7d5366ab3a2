using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;

namespace Welvolor.Dalnetix.AdminTool.VO.UserProfiles
{
	/// <summary>
	/// Group of user profile items. Items are held in ChildItems, and Clone does not copy that
	/// list.
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("UP Group")]
	public class UPGroupVO : BEVO
	{
		/// <summary>
		/// Group type keys. Each key is compared as an exact string, so the values must stay as
		/// they are.
		/// </summary>
		public const string UPGROUP_CAR_TYPE = "UPGROUP_CAR";
		public const string UPGROUP_USER_TYPE = "UPGROUP_USER";
		public const string UPGROUP_USER_CAR_PERIOD_TYPE = "UPGROUP_USER_CAR_PER";
		public const string UPGROUP_PRODUCT_TYPE = "UPGROUP_PRODUCT";
		public const string UPGROUP_ACTIVITY_TYPE = "UPGROUP_ACTIVITY";
		
		public const string UPGROUP_REPORT_TYPE = "UPGROUP_REPORT";

		/// <summary>
		/// Stays null until ChildItems is first read, so an unused group allocates no list.
		/// </summary>
		private List<UPItemVO> childItems = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public UPGroupVO()
			: base()
		{
			this.Id = System.Guid.NewGuid();
			this.Description = String.Empty;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pId">Id</param>
		public UPGroupVO(Guid pId)
			: base()
		{
			this.Id = pId;
			this.Description = String.Empty;
		}

		/// <summary>
		/// Name
		/// </summary>
		[Synchronization()]
		public string Name { get; set; }

		/// <summary>
		/// Description
		/// </summary>
		[Synchronization()]
		public string Description { get; set; }

		/// <summary>
		/// Sort order
		/// </summary>
		[Synchronization()]
		public int SortOrder { get; set; }

		/// <summary>
		/// Group type id
		/// </summary>
		[Synchronization()]
		public Guid? GroupTypeId { get; set; }

		/// <summary>
		/// Child items
		/// </summary>
		public List<UPItemVO> ChildItems
		{
			get
			{
				// ChildItems never returns null. A null assigned through the setter is replaced by
				// an empty list on the next read.
				if (childItems == null)
				{
					childItems = new List<UPItemVO>();
				}
				return childItems;
			}
			set { childItems = value; }
		}

		/// <summary>
		/// Product group UUID for filtering.
		/// </summary>
		[Synchronization()]
		public Guid? ProductGroupId { get; set; }

		/// <summary>
		/// Creates a copy of this VO.
		/// </summary>
		/// <param name="pCloneId">Clone id</param>
		/// <returns>New VO that contains all values from the this instance.</returns>
		public override AtVO Clone(bool pCloneId)
		{
			UPGroupVO clone = new UPGroupVO();
			// When no id is cloned, the copy keeps the fresh Guid from the default constructor and
			// leaves SortOrder at 0.
			if (pCloneId == true)
			{
				clone.Id = this.Id;
			}
			clone.Name = this.Name;
			clone.Description = this.Description;
			if (pCloneId == true)
			{
				clone.SortOrder = this.SortOrder;
			}
			clone.GroupTypeId = this.GroupTypeId;
			clone.ProductGroupId = this.ProductGroupId;
			return clone;
		}

	}
}
