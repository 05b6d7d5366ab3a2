/*
 * A named data-check schedule with a type and a Schedule string. The Name is the request name, and
 * DataCheckRoleVO uses it to build its title.
 */
using System;


using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.DataCheck
{
	using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
	[Serializable()]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("DataCheckSchedule")]
	public class DataCheckScheduleVO : BEVO
	{
		public DataCheckScheduleVO()
		{
			Id = Guid.NewGuid();
		}
		public DataCheckScheduleVO(Guid pId)
		{
			Id = pId;
		}

		[Synchronization]
		public String Name
		{
			get;
			set;
		}

		[Synchronization]
		public TypeVO Type
		{
			get;
			set;
		}

		[Synchronization]
		public String Schedule
		{
			get;
			set;
		}

		#region IAtClone Members

		/// <summary>
		/// Name and Schedule are copied by value. Type is deep-cloned with Clone(true), so the copy
		/// keeps pointing at the same type by Id whatever pCloneId is.
		/// </summary>
		public override Common.AtVO Clone(bool pCloneId)
		{
			DataCheckScheduleVO clone = new DataCheckScheduleVO();
			if (pCloneId)
			{
				clone.Id = this.Id;
			}
			clone.Name = this.Name;
			if (this.Type != null)
			{
				clone.Type = (TypeVO)this.Type.Clone(true);
			}
			clone.Schedule = this.Schedule;
			return (clone);
		}

		#endregion
	}
}
