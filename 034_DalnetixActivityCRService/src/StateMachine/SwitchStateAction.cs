/*
 * Records an activity's move to a new FSM state. The stored activity is loaded, and the DTO's FSM
 * state is stored with the current UTC time. When that store returns an id, a SwitchState log
 * entry is written with the audit's coordinates.
 */
using Welvolor.StateMachine;

using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dto;

using System;
using System.Threading;
using System.Threading.Tasks;



namespace Dalnetix.ActivityCR.Service.StateMachine
{
	public class SwitchStateAction : ActivityAction
	{
		public virtual ActivityLogHelper ActivityLogHelper { get; set; }
		public virtual IActivityDao ActivityDao { get; set; }



		protected override Task<IActionResult> InnerExecuteAsync(ActivityProcess context, CancellationToken ct = default)
		{
			ActivityDto activity = context.Activity;
			context.Activity = SwitchState(activity, context.Audit);

			// When no stored activity exists, context.Activity becomes null, while Done still
			// receives the original DTO.
			return Task.FromResult(Done(activity));
		}

		private ActivityDto SwitchState(ActivityDto dto, GeoAuditInfoDto audit)
		{
			Activity activity = ActivityDao.Find(dto.Id);
			if (activity == null)
			{
				return null;
			}


			DateTime now = DateTime.Now.ToUtc();
			decimal? latitude = null;
			decimal? longitude = null;
			decimal? accuracy = null;
			// Without an audit, latitude, longitude and accuracy are all logged as null.
			if (audit != null)
			{
				latitude = audit.Latitude;
				longitude = audit.Longitude;
				accuracy = audit.Accuracy;
			}

			Guid? num = ActivityLogHelper.StoreFMSState(activity.Id, dto.FSMState.Id, now);
			// The log entry is tied to the id returned by StoreFMSState, so when no id is returned
			// nothing is logged.
			if (num.HasValue)
			{
				ActivityLogHelper.LogFSMState(activity, null, ActivityStateLogTypes.SwitchState.Id, now, latitude, longitude, accuracy, num.Value);
			}

			return dto;
		}
	}
}
