/*
 * Serializable value object linking a GroupVO to an AppSectionVO, with a nullable integer Id and
 * the date the link was added.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public class GroupRightVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		#endregion

		#region Constructors
		public GroupRightVO()
		{
		}
		public GroupRightVO(System.Nullable<Int32> pId)
		{
			this._Id = pId;
		}
		#endregion

		#region Properties
		public virtual System.Nullable<Int32> Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				this._Id = value;
			}
		}
		public virtual GroupVO Group { get; set; }
		/// <summary>
		/// AppSection and AddDate are not virtual, unlike Id and Group.
		/// </summary>
		public AppSectionVO AppSection { get; set; }
		public System.Nullable<DateTime> AddDate { get; set; }
		#endregion
	}
}
