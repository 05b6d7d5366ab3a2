/*
 * Groups a user's cycle plan: the plan template, the user, a status, a target group id, and the
 * lists of plan items and visit frequency defaults. The lists have no initializer and stay null
 * until assigned.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.CyclePlan
{
	/// <summary>
	/// UserCyclePlanVO
	/// </summary>
	[Serializable]
	public class UserCyclePlanVO : BEVO
	{
		public UserCyclePlanVO()
		{
			Id = new Guid();
		}

		public CyclePlanVO CyclePlan { get; set; }

		public Dalnetix.AdminTool.VO.UsrManager.User2VO User { get; set; }

		public StatusVO Status { get; set; }

		public Guid TargetGroupId { get; set; }

		public List<UserCyclePlanItemVO> Items { get; set; }
		
		public List<VisitFrequencyVO> VisitFrequencyItems { get; set; }
	}
}
