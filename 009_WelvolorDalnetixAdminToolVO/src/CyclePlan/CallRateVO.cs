/*
 * Records a rate for a pairing of organisation unit and activity. The two references are tagged
 * for synchronization by their Id. Clone copies both through their own Clone with the same
 * pCloneId.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Activities;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.OrgStructManager;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.CyclePlan
{
	/// <summary>
	/// CallRateVO
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("CallRate")]
	public class CallRateVO : BEVO
	{
		public CallRateVO()
		{
			Id = Guid.NewGuid();
		}

		public CallRateVO(Guid id)
		{
			Id = id;
		}

		/// <summary>
		/// Fixed default text. It carries no synchronization tag and Clone does not copy it, so a
		/// clone starts from the same default.
		/// </summary>
		public string Name { get; set; } = "CallRateVO";

		[Synchronization("Id")]
		public OrgUnitVO OrgUnit { get; set; }

		[Synchronization("Id")]
		public ActivityDetailVO Activity { get; set; }

		/// <summary>
		/// Null when Activity or its ActivityType is null, through the null-conditional chain.
		/// </summary>
		public string ActivityTypeName => Activity?.ActivityType?.Name;

		[Synchronization]
		public int Rate { get; set; }

		public override AtVO Clone(bool pCloneId)
		{
			var result = new CallRateVO();

			if (pCloneId)
				result.Id = Id;

			result.Activity = (ActivityDetailVO)Activity?.Clone(pCloneId);
			result.OrgUnit = (OrgUnitVO)OrgUnit?.Clone(pCloneId);
			result.Rate = Rate;

			return result;
		}
	}
}
