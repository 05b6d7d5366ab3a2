/*
 * Removes an activity's stored record as a state machine action. The entity is looked up by the
 * DTO's id and deleted when found. The action reports Done with the incoming DTO either way, so an
 * already missing record does not count as a failure.
 */
using Welvolor.StateMachine;

using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;

using System.Threading;
using System.Threading.Tasks;



namespace Dalnetix.ActivityCR.Service.StateMachine
{
    public class DeleteAction : ActivityAction
    {
        public virtual ActivityLogHelper ActivityLogHelper { get; set; }
        public virtual IActivityDao ActivityDao { get; set; }



        protected override Task<IActionResult> InnerExecuteAsync(ActivityProcess context, CancellationToken ct = default)
        {
            ActivityDto activity = context.Activity;

            Activity activity2 = ActivityDao.Find(activity.Id);
            if (activity2 != null)
            {
                ActivityDao.Delete(activity2);
            }

            return Task.FromResult(Done(activity));
        }







        /// <summary>
        /// Returns null when no stored activity has the DTO's id; otherwise returns the same DTO
        /// unchanged.
        /// </summary>
        public ActivityDto SwitchState(ActivityDto dto, GeoAuditInfoDto audit)
        {
            Activity activity = ActivityDao.Find(dto.Id);
            if (activity == null)
            {
                return null;
            }

            return dto;
        }

    }
}
