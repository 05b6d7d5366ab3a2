/*
 * Assigns a role to a data-check section and schedule. Each of the three references is exposed
 * through a Name property that turns null into an empty string, and TitleName joins those names as
 * the display label named by RequestNameProperty. Both clone methods deep-clone the three children
 * and always keep the children's Ids.
 */
using System;
using System.ComponentModel;


using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.DataCheck
{
	using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
	/// <summary>
	/// Summary description for DataCheckRole
	/// </summary>
	[Serializable()]
	[SynchronizationId("Id")]
	[RequestNameProperty("TitleName")]
	[EntityLocalizableKey("DataCheckRole")]
	public class DataCheckRoleVO : BEVO
	{
		public DataCheckRoleVO()
		{
			Id = Guid.NewGuid();
		}
		/// <summary>
		/// Chains to the parameterless constructor, so a Guid is generated first and then replaced
		/// by pId.
		/// </summary>
		public DataCheckRoleVO(Guid pId)
			: this()
		{
			Id = pId;
		}

		[Synchronization]
		public TypeVO Section
		{
			get;
			set;
		}

		public string SectionName
		{
			get
			{
				if (this.Section == null)
				{
					return string.Empty;
				}
				return this.Section.Name;
			}
		}

		[Synchronization]
		public DataCheckScheduleVO Schedule
		{
			get;
			set;
		}

		public string ScheduleName
		{
			get
			{
				if (this.Schedule == null)
				{
					return String.Empty;
				}
				return this.Schedule.Name;
			}
		}

		[Synchronization]
		public ATRoleVO Role
		{
			get;
			set;
		}

		[Browsable(false)]
		public string TitleName
		{
			get
			{
				// Each part is followed by a space, so Schedule "Nightly", Role "Admin" and
				// Section "HR" give "Nightly Admin HR ", and with all three null the result is
				// three spaces.
				return string.Format("{0} {1} {2} ", this.ScheduleName, this.RoleName, this.SectionName);			
			}
		}

		public string RoleName
		{
			get
			{
				if (Role == null)
				{
					return string.Empty;
				}
				return Role.Name;
			}
		}

		#region IAtClone Members

		/// <summary>
		/// Only this object's Id depends on pCloneId; Role, Section and Schedule are always cloned
		/// with Clone(true), so the copy points at the same role, section and schedule by Id.
		/// </summary>
		public override Common.AtVO Clone(bool pCloneId)
		{
			DataCheckRoleVO clone = new DataCheckRoleVO();
			if (pCloneId)
			{
				clone.Id = this.Id;
			}
			if (this.Role != null)
			{
				clone.Role = (ATRoleVO)this.Role.Clone(true);
			}
			if (this.Section != null)
			{
				clone.Section = (TypeVO)this.Section.Clone(true);
			}

			if (this.Schedule != null)
			{
				clone.Schedule = (DataCheckScheduleVO)this.Schedule.Clone(true);
			}
			
			return (clone);
		}
		/// <summary>
		/// Produces the same result as Clone(true): the Id is always kept and the three children
		/// are cloned keeping their Ids.
		/// </summary>
		public virtual DataCheckRoleVO Clone()
		{
			DataCheckRoleVO clone = new DataCheckRoleVO
			{
				Id = this.Id
			};
			if (this.Section != null)
			{
				clone.Section = (TypeVO)this.Section.Clone(true);
			}

			if (this.Schedule != null)
			{
				clone.Schedule = (DataCheckScheduleVO)this.Schedule.Clone(true);
			}

            if (this.Role != null)
            {
                clone.Role = (ATRoleVO)this.Role.Clone(true);
            }
			return (clone);
		}

		#endregion
	}
}
