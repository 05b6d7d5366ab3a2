/*
 * Updates or creates activities and adds targets to existing ones, with both public methods marked
 * as transactions. UpdateActivityAsync takes one of two routes, chosen by the activity type's
 * UsedInStateMachine flag. Types outside the state machine are written directly through
 * ActivityPersistanceHelper. State-machine types change only by performing an available action,
 * and a new activity needs two actions in sequence: first the initially available one, then
 * "__SAVE__" from the resulting state. AddToActivity attaches person or institution targets,
 * reviving ones flagged deleted, and saves the activity and clears its cached detail only when
 * something changed.
 */
using PRIVONOR.Core.Messaging;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Bus;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Serilog;
using Serilog.Events;
using Spring.Data;
using Spring.Expressions;
using Spring.Transaction.Interceptor;
using Spring.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Dalnetix.StateMachine;
using Dalnetix.Common.Service.Contract;
using System.Collections.Concurrent;
using Dalnetix.Core.Domain;
using Welvolor.StateMachine;

namespace Dalnetix.ActivityCR.Service
{
    /// <summary>
    /// Service providing functionality for Activities
    /// </summary>
    public partial class ManageActivityService : IManageActivityService
    {
        /// <summary>
        /// UpdateActivity
        /// </summary>
        [Transaction]
        public async Task<OperationResultDto<ActivityDto>> UpdateActivityAsync(Guid? id, DateTime? datefrom,
                    DateTime? dateto, ActivityTimeRange? timerange,
                    Guid? acttype, Guid? subjectid, ActivityType subjecttype,
                    string note, string plannote, Guid? repid,
                    GeoAuditInfoDto auditinfo, decimal? percentage = null,
                    string actionid = null, bool? force = false,
                        List<ActivityTargetDto> targets = null, bool forceSystemActivity = false,
                        Guid? contractId = null, CancellationToken ct = default)
        {
            // The type is looked up in the enumeration table by acttype, and percentage falls back
            // to the type's DefaultPercentage only when the caller passed none.
            ActivityTypeDetailDto type = ActivityTypeDetails.ET.Lookup(new ActivityTypeDetailDto(acttype.Value));
            if (!percentage.HasValue && type != null)
                percentage = type.DefaultPercentage;
            if (!type.UsedInStateMachine)
            {
                // The direct persistence path receives null where the state machine path uses
                // actionid, so actionid has no effect for these types.
                OperationResultDto op = ActivityPersistanceHelper.UpdateActivity(id, datefrom, dateto, timerange, acttype, subjectid, subjecttype,
                    note, plannote, repid, auditinfo, percentage, null, force, targets, forceSystemActivity, contractId);

                if (op.Result == OperationResultDto.OpResult.OK)
                {
                    Guid? activityId = op.Id;

                    // On success the activity is reloaded by the id the persistence call returned,
                    // so both the result and the message reflect the stored values.
                    ActivityDto act = await GetActivityDetailAsync(activityId.Value, false, ct).ConfigureAwait(false);
                    if (act != null && act.Id!=Guid.Empty)
                        MessageBusManager.Bus.PublishWhenTransactionCompletes(new ActivityChangedMessage(act.OwnerId, act.Id, act.DateFrom, act.DateTo));

                    return new OperationResultDto<ActivityDto>() { Data = act, Id = act.Id, Result = OperationResultDto.OpResult.OK };
                }
                else if (op.Result==OperationResultDto.OpResult.Fail || op.Result==OperationResultDto.OpResult.Fail)
                {
                    // A failed result typed with ActivityDto gets its first error message extended
                    // with a second line built as "subject name, short start date."; that line
                    // stays empty when the subject name is empty or DateFrom is DateTime.MinValue.
                    if (op is OperationResultDto<ActivityDto> activityOperationResult)
                    {
                        var activityName = "";
                        if (!string.IsNullOrEmpty(activityOperationResult.Data.SubjectName) && activityOperationResult.Data.DateFrom != DateTime.MinValue)
                        {
                            activityName =
                                $"{activityOperationResult.Data.SubjectName}, {activityOperationResult.Data.DateFrom.ToShortDateString()}.";
                        }
                        activityOperationResult.ErrorMessages[0] = string.Format("{0}\n{1}", op.ErrorMessages[0], activityName);
                        return activityOperationResult;
                    }
                    else
                    {
                        // Untyped failures are wrapped into the generic result type so every
                        // branch returns OperationResultDto<ActivityDto>.
                        return new OperationResultDto<ActivityDto>(op);
                    }
                }
                else
                {
                    return new OperationResultDto<ActivityDto>(op);
                }
            }
            // A non-empty id means an existing state-machine activity: the loaded DTO gets the new
            // note and one of its available actions is performed on it.
            if (id != null && id.Value != Guid.Empty)
            {


                ActivityDto act = await GetActivityDetailAsync(id.Value, false, ct).ConfigureAwait(false);
                act.ActivityNote = note;
                // An empty actionid means "__SAVE__", which matches an action by Id or by a
                // Description equal to "__SAVE__".
                if (String.IsNullOrEmpty(actionid))
                    actionid = "__SAVE__";

                ActionDto action = act.AvailableActions.FirstOrDefault(x => x.Id == actionid || ("__SAVE__".Equals(actionid) && x.Description == actionid));
                // If no available action matches, a StateMachineException is thrown instead of a
                // failed result.
                if (action == null)
                    throw new StateMachineException("Action not found.");

                var outpt = await PerformActionAsync(action.Id, act, auditinfo, ct).ConfigureAwait(false);
                return outpt; 
            }
            else
            {
                // With no id, a new activity is built; for user subjects without a subject id, the
                // current user becomes the subject.
                if (subjecttype == ActivityType.User
                    && !(subjectid.HasValue))
                {
                    subjectid = SecurityService.CurrentUser.Id;
                }


                Activity activity = ActivityPersistanceHelper.CreateActivity(subjecttype, subjectid, targets);
                activity.ActivityType = new Common.Domain.DramerexType() { Id = type.Id, Name = type.Name };
                activity.Owner = new User() { Id = SecurityService.CurrentUser.Id, Name = SecurityService.CurrentUser.Name };
                activity.ActivityNote = note;
                activity.PercentageDuration = percentage;
                activity.ContractId = contractId;

                ActivityDto dto = activity.CreateDto();

                // Dates pass through ToUtcDate; a missing datefrom becomes today's date, and a
                // missing dateto copies DateFrom, giving a single-day activity.
                dto.DateFrom = datefrom.HasValue ? datefrom.Value.ToUtcDate() : DateTime.Now.Date.ToUtcDate();
                dto.DateTo = dateto.HasValue ? dateto.Value.ToUtcDate() : dto.DateFrom;
                dto.SubjectId = subjectid;

                // The first action offered for the unsaved DTO is performed, and its returned data
                // replaces dto because the state has moved on.
                ActionDto action = (await GetAvailableActionsAsync(dto, ct).ConfigureAwait(false))[0];

                OperationResultDto<ActivityDto> res = await PerformActionAsync(action.Id, dto, auditinfo, ct).ConfigureAwait(false);
                // Only Fail stops here; any other non-OK result continues to the save step.
                if (res.Result == OperationResultDto.OpResult.Fail)
                {
                    return res;
                }
                dto = res.Data;
                //state change
                action = (await GetAvailableActionsAsync(dto, ct).ConfigureAwait(false)).FirstOrDefault(x => x.Id == "__SAVE__");
                if (action == null)
                {
                    // When the new state offers no "__SAVE__" action, a Fail result without error
                    // messages is returned.
                    return new OperationResultDto<ActivityDto>() { Result = OperationResultDto.OpResult.Fail };
                }
                
                    OperationResultDto<ActivityDto> chstate2 = await PerformActionAsync(action.Id, dto, auditinfo, ct).ConfigureAwait(false);
                return chstate2;
            }
        }


        /// <summary>
        /// AddToActivity
        /// </summary>
        [Transaction]
        public OperationResultDto AddToActivity(Guid id, List<ActivityTargetDto> list)
        {
            // A missing activity yields a Fail result with a message rather than an exception.
            Activity a = ActivityDao.Find(id, false);
            if (a == null)
                return new OperationResultDto()
                {
                    Result = OperationResultDto.OpResult.Fail,
                    ErrorMessages = new List<string> { $"Activity with id {id} not found!" }
                };

            // changes counts targets added or restored; it alone decides whether the activity is
            // saved and the cache entry removed.
            int changes = 0;
            foreach (var item in list)
            {
                if (item.SubjectType == ActivityTargetType.Person)
                {
                    // SubjectId is first tried as a workplace id, whose person is used, and
                    // otherwise as a person id; AssertUtils throws when neither resolves.
                    Workplace w = WorkplaceDao.Find(item.SubjectId, false);
                    Person p = w != null ? w.Person : PersonDao.Find(item.SubjectId, false);
                    AssertUtils.ArgumentNotNull(p, "Person");
                    // An existing active target for the same person is left untouched, so repeated
                    // calls or duplicates in the list add nothing.
                    ActivityTarget oldtargets = a.Targets.FirstOrDefault(x => x is PersonActivityTarget pat && pat.Person.Id == p.Id);

                    if (oldtargets == null)
                    {
                        PersonActivityTarget pTarget = new PersonActivityTarget() { Person = p, Sorder = item.Sorder, Activity = a };
                        changes++;
                        a.Targets.Add(pTarget);
                        ActivityTargetDao.Save(pTarget);
                    }
                    else if (oldtargets.Flag == ObjectState.Deleted)
                    {
                        changes = RestoreTarget(oldtargets, changes);
                    }
                }
                else if (item.SubjectType == ActivityTargetType.Institution)
                {
                    Institution inst = InstitutionDao.Find(item.SubjectId, false);
                    AssertUtils.ArgumentNotNull(inst, "Institution");
                    // Institution targets are matched on SubjectId directly; list items of any
                    // other target type are skipped.
                    ActivityTarget oldtargets = a.Targets.FirstOrDefault(x => x is InstitutionActivityTarget iat && iat.Institution.Id == item.SubjectId);
                    if (oldtargets == null )
                    {
                        InstitutionActivityTarget iTarget = new InstitutionActivityTarget() { Institution = inst, Sorder = item.Sorder, Activity = a };
                        changes++;
                        a.Targets.Add(iTarget);
                        ActivityTargetDao.Save(iTarget);
                    }
                    else if(oldtargets.Flag == ObjectState.Deleted)
                    {
                        changes = RestoreTarget(oldtargets, changes);
                    }
                }

            }

            // Example: two new persons and one restored institution give changes = 3, so the
            // activity is saved and "ActivityDetail_" + id is removed from the user cache; with
            // zero changes neither happens, yet OK is still returned.
            if (changes > 0)
            {
                ActivityDao.Save(a);
                UserCacheService.Remove("ActivityDetail_" + id.ToString());
            }

            return new OperationResultDto() { Result = OperationResultDto.OpResult.OK };
        }

        /// <summary>
        /// Sets a deleted target back to Active, saves it and returns changes + 1; callers must
        /// assign the result back because the int is passed by value.
        /// </summary>
        private int RestoreTarget (ActivityTarget target, int changes)
        {
            target.Flag = ObjectState.Active;
            ActivityTargetDao.Save(target);
            return ++changes;
        }
    }
}
