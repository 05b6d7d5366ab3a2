using Welvolor.StateMachine;

using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;

using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.ActivityCR.Service.StateMachine
{
	/// <summary>
	/// Gives the activity the type whose key was given to SetParams (the SET_TYPE step).
	/// </summary>
	public class SetTypeAction : ActivityAction
	{
		public ActivityTypeDto ActivityType { get; set; }

		public override void SetParams(string parameters)
		{
			base.SetParams(parameters);

			// Looked up as ActivityTypeCondition does; an unknown key leaves ActivityType null.
			ActivityType = ActivityTypeDetails.ET.FirstOrDefault(x => x.Key == parameters);
		}

		protected override Task<IActionResult> InnerExecuteAsync(ActivityProcess context, CancellationToken ct = default)
		{
			ActivityDto activity = context.Activity;
			activity.ActivityTypeId = ActivityType.Id;

			return Task.FromResult(Done(activity));
		}
	}
}
