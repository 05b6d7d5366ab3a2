/*
 * Persists an activity as a state machine action. The DTO's fields and the audit are passed to the
 * persistence helper's UpdateActivity, and the returned id is written back onto the DTO. Any
 * result other than OK aborts the transition with a StateMachineException.
 */
using Welvolor.StateMachine;

using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dto;

using System;
using System.Threading;
using System.Threading.Tasks;



namespace Dalnetix.ActivityCR.Service.StateMachine
{
    public class SaveAction : ActivityAction
    {
        public virtual ActivityLogHelper ActivityLogHelper { get; set; }
        public virtual IActivityPersistanceHelper ActivityPersistanceHelper { get; set; }



        protected override Task<IActionResult> InnerExecuteAsync(ActivityProcess context, CancellationToken ct = default)
        {
            ActivityDto activity = context.Activity;
            // ImSave returns the same DTO instance it was given, so context.Activity and the DTO
            // passed to Done remain one object carrying the saved id.
            context.Activity = ImSave(activity, context.Audit);

            return Task.FromResult(Done(activity));
        }

        private ActivityDto ImSave(ActivityDto dto, GeoAuditInfoDto audit)
        {
            DateTime now = DateTime.Now.ToUtcDate();
            ActivityTimeRange timeRange = default(ActivityTimeRange);
            // An empty TimeRange leaves the enum at its default value instead of parsing an empty
            // string.
            if (!string.IsNullOrEmpty(dto.TimeRange))
            {
                timeRange = Dalnetix.Core.Server.DescribedEnumHelper<ActivityTimeRange>.From(dto.TimeRange);
            }

            // dto.FSMState must be non-null here, because its id is passed to the update.
            OperationResultDto operationResultDto = ActivityPersistanceHelper.UpdateActivity(dto.Id, dto.DateFrom, dto.DateTo, timeRange, dto.ActivityTypeId, dto.SubjectId, dto.Type, dto.ActivityNote, dto.PlanNote, dto.RepId, audit, dto.PercentageDuration, dto.FSMState.Id, false, dto.Targets);
            if (operationResultDto.Result == OperationResultDto.OpResult.OK)
            {
                dto.Id = (Guid)operationResultDto.Id;
            }
            else
            {
                throw new StateMachineException();
            }

            return dto;
        }
    }
}
