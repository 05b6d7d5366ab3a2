/*
 * Reads an activity's state and contact-report result, and copies or moves an activity to another
 * day. The state query loads the activity and looks up its type details. For state-machine types
 * it also adds the current state and the available actions, then has ValidationService fill an
 * ActivityStateDto. Copying builds a new activity of the same kind: ordinary types are saved
 * straight through ActivityPersistanceHelper.ImUpdateActivity, while state-machine types go
 * through their first available action and then the "__SAVE__" action. Moving reschedules the
 * existing activity itself, and the direct-save paths publish ActivityChangedMessage once the
 * transaction completes.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Configuration;
using PRIVONOR.Core.Messaging;
using Welvolor.StateMachine;
using PRIVONOR.Eforms;
using PRIVONOR.Eforms.Contract;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Bus;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Utils;
using Dalnetix.DirectSales.Contract;
using Dalnetix.DirectSales.Contract.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Notification.Domain;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Microsoft.Extensions.Logging.Abstractions;
using Serilog;
using Spring.Transaction.Interceptor;
using Spring.Util;

namespace Dalnetix.ActivityCR.Service
{
    public partial class ManageActivityService : IManageActivityService
    {
        #region Query

        /// <summary>
        /// Needs an authenticated caller, and only the State part of the DTO built here is
        /// returned.
        /// </summary>
        public async Task<ActivityStateDto> GetActivityStateAsync(Guid id, CancellationToken ct = default)
        {
            SecurityService.ThrowIfNotAuthenticated();

            var act = await ActivityDao.FindAsync(id, false, ct).ConfigureAwait(false);
            var res = act.CreateDto();
            var c = ActivityTypeDetails.ET.FirstOrDefault(x => x.Id == res.ActivityTypeId);
            res.ActivityTypeDetail = c;
            res.ContactInformation = act.CreateContactInfo();

            // The state-machine flag is set only when the type detail is found and marked
            // UsedInStateMachine; otherwise no FSM state or available actions are loaded before
            // the state rules run.
            var sm = false;
            if (c != null && c.UsedInStateMachine)
            {
                sm = true;
                var state = GetCurrentState(act);
                if (state != null) res.FSMState = state.CreateStateDto();
                res.AvailableActions = await GetAvailableActionsAsync(res, ct).ConfigureAwait(false);
            }
            res.State = GetActivityStateImpl(act, sm, res.AvailableActions);
            res.HasContactReport = res.State.HasResult;
            res.CanHaveCR = res.State.CanHaveCR;

            return res.State;
        }
        private ActivityStateDto GetActivityStateImpl(Activity act, bool statemachine = false, IList<ActionDto> availactions = null)
        {
            // The DTO starts empty, so every value it returns is filled in by ValidationService
            // under the "ActivityState" rule set.
            var d = new ActivityStateDto();
            // The owner's last closed calendar day is handed to the rules as "ClosedDay".
            var lcd = CalendarService.GetLastClosedDay(act.Owner.Id);
            var actdto = act.CreateDto();
            // Actions falls back to an empty list, so the rules never receive null under that key.
            var data = new Dictionary<string, object>
                           {
                               {"Activity", actdto},
                               {"ClosedDay", lcd},
                               {"FSM", statemachine},
                               {"Actions", availactions ?? new List<ActionDto>()}
                           };
            ValidationService.Validate(d, "ActivityState", data);
            return d;
        }

        /// <summary>
        /// Returns null in two cases: when the activity has no active result, and when the view
        /// right is evaluated for this user but not granted for the activity's owner.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public QuestionaireDto GetResult(Guid actid, bool filteransweredqst = true, string lng = "", bool resultansweronly = false)
        {
            var act = ActivityDao.Find(actid);
            if (act is null) throw new ApplicationException(SR.ExActivityNotFound);
            if (!act.Results.Any(x => x.Flag == ObjectState.Active)) return null;
            // The authorization check runs only when the rights for "All.Planner.ViewCR" are
            // evaluated; the right is then checked against the activity owner's id, not the
            // caller's.
            if (SecurityService.EnsureRightsAreEvaluated("All.Planner.ViewCR"))
            {
                var cu = SecurityService.CurrentUser.Id;
                var o = act.Owner.Id;
                var right = "All.Planner.ViewCR";
                var b = SecurityService.IsAuthorized(right, o);
                if (!b) return null;
            }
            // If several results are active, only the first one is used.
            var r = act.Results.First(x => x.Flag == ObjectState.Active);
            var res = Result.GetResult(act, null, false, false, true, true, lng, resultansweronly);
            var d = r.CreateDto();
            d.Attachments = res.Attachments;

            // With resultansweronly the questions are taken as returned; otherwise they are
            // narrowed to the answered or viewed sequence.
            d.Questions = resultansweronly ?
                res.Questions :
                QnrHelper.GetAnsweredOrViewedQuestionSequence(res.Questions);

            // In both cases each question keeps only its answered answers.
            foreach (var q in d.Questions)
            {
                q.Answers = q.Answers.Where(QnrHelper.IsAnswered).ToList();
            }

            return d;
        }
        #endregion

        #region Action/
        #region Copy

        [Transaction]
        public async Task<OperationResultDto> CopyActivityAsync(Guid id, DateTime date, GeoAuditInfoDto auditInfo, bool cropTime = false, CancellationToken ct = default)
        {
            var now = DateTime.Now.ToUtcKind();

            var act = ActivityDao.Find(id);
            var actdetail = ActivityTypeDetails.ET.Lookup(new ActivityTypeDetailDto(act.ActivityType.Id));
            var user = SecurityService.CurrentUser.Login;
            AssertUtils.ArgumentNotNull(act, "Activity");
            var typeguid = act.ActivityType == null ? null : (Guid?)act.ActivityType.Id;
            Guid? subjectId = null;

            var type = ActivityType.Person;

            List<ActivityTargetDto> targets = null;

            // The subject depends on the concrete activity class: a person activity uses its
            // workplace, an institution activity its institution, and a user activity the current
            // user rather than the original subject. A multitarget activity has no subject and
            // copies its active targets instead; any other class keeps the Person default.
            if (act is PersonActivity)
            {
                var person = act as PersonActivity;
                subjectId = person.Workplace.Id;
                type = ActivityType.Person;
            }
            else if (act is InstitutionActivity)
            {
                var institution = act as InstitutionActivity;
                subjectId = institution.Institution.Id;
                type = ActivityType.Institution;
            }
            else if (act is UserActivity)
            {
                subjectId = SecurityService.CurrentUser.Id;
                type = ActivityType.User;
            }
            else if (act is MultitargetActivity)
            {
                type = ActivityType.MultiTarget;
                targets = act.Targets.Where(x => x.Flag == ObjectState.Active).Select(x => x.CreateDto()).ToList();
            }

            // The copy keeps the type, relation fields and duration share, but is owned by the
            // current user, marked as PDA origin and has its Closed and Completed counters reset
            // to 0.
            var newact = ActivityPersistanceHelper.CreateActivity(type, subjectId, targets);
            newact.ActivityType = act.ActivityType;
            newact.Adddate = now;
            newact.Adduser = user;
            newact.Closed = 0;
            newact.Completed = 0;
            newact.Flag = ObjectState.Active;
            newact.Owner = new User(SecurityService.CurrentUser.Id);
            newact.Origin = ObjectOrigin.PDA;
            newact.RelBe2 = act.RelBe2;
            newact.Relbe2Type = act.Relbe2Type;
            newact.PercentageDuration = act.PercentageDuration;

            // Types outside the state machine are saved directly with the new day and times.
            if (actdetail.UsedInStateMachine == false)
            {
                var nd = date;
                // Only the time of day is carried over. For example, an original start at 09:30
                // adds 34,200,000 ms to the target day's midnight, so the copy starts at 09:30.
                // Without a start time, the passed date is used unchanged.
                if (act.TimeStart.HasValue) nd = nd.ToUtcDate().AddMilliseconds(act.TimeStart.Value.ToUtcKindWithConverter().TimeOfDay.TotalMilliseconds);
                var te = date;
                if (act.TimeEnd.HasValue) te = te.ToUtcDate().AddMilliseconds(act.TimeEnd.Value.ToUtcKindWithConverter().TimeOfDay.TotalMilliseconds);

                var op = ActivityPersistanceHelper.ImUpdateActivity(nd, te, typeguid, act.ActivityNote, act.PlanNote, auditInfo, newact, now, user, true, null, cropTime, false, targets, false, false);
                // A message is published only when an id was assigned, and it is held until the
                // transaction completes.
                if (newact.Id != Guid.Empty)
                {
                    MessageBusManager.Bus.PublishWhenTransactionCompletes(new ActivityChangedMessage(newact.Owner.Id, newact.Id, nd, te));
                }
                return op;
            }
            else
            {
                newact.ActivityNote = act.ActivityNote;
                newact.DateFrom = date.Date.ToUtcDate();
                newact.DateTo = date.Date.ToUtcDate();
                // Times are copied only when cropTime is false and both the start and the end
                // exist; otherwise just the dates are set.
                if (!cropTime)
                    if (act.TimeStart.HasValue && act.TimeEnd.HasValue)
                    {
                        newact.TimeStart = newact.DateFrom.Date.AddMilliseconds(act.TimeStart.Value.TimeOfDay.TotalMilliseconds);
                        newact.TimeEnd = newact.DateTo.Date.AddMilliseconds(act.TimeEnd.Value.TimeOfDay.TotalMilliseconds);
                    }

                var nadto = newact.CreateDto();
                if (subjectId.HasValue) nadto.SubjectId = subjectId.Value;
                nadto.TimeRangeType = ActivityTimeRange.Custom;

                // The first available action on the unsaved DTO is taken as the starting action;
                // an empty action list throws here.
                var startAction = (await GetAvailableActionsAsync(nadto, ct).ConfigureAwait(false))[0];

                var res = await PerformActionAsync(startAction.Id, nadto, auditInfo, ct).ConfigureAwait(false);
                // A failed start is returned as is. On success the DTO is replaced with the
                // returned data, so the save acts on the started activity.
                if (res.Result == OperationResultDto.OpResult.Fail) return res;
                nadto = res.Data;

                // The save step needs an action with the id "__SAVE__"; when none is offered, a
                // bare Fail result with no messages is returned.
                var saveAction = (await GetAvailableActionsAsync(nadto, ct).ConfigureAwait(false))
                                                    .FirstOrDefault(x => x.Id == "__SAVE__");
                if (saveAction is null) return new OperationResultDto<ActivityDto> { Result = OperationResultDto.OpResult.Fail };

                return await PerformActionAsync(saveAction.Id, nadto, auditInfo, ct).ConfigureAwait(false);
            }
        }
        #endregion

        #region Move Activity

        /// <summary>
        /// Works on the existing activity instead of creating a new one, and it refuses activities
        /// that are closed or that have left their initial state.
        /// </summary>
        [Transaction]
        public OperationResultDto MoveActivity(Guid id, DateTime date, GeoAuditInfoDto auditinfo, bool cropTime = false)
        {
            var ret = new OperationResultDto();

            var now = DateTime.Now.ToUtcKind();

            var act = ActivityDao.Find(id);
            var user = SecurityService.CurrentUser.Login;

            AssertUtils.ArgumentNotNull(act, "Activity");
            // For state-machine types, the first entry in States is taken as the current state. If
            // any transition leads into that state from a state other than "__START__" or the
            // state itself, the move fails. A state reached only from "__START__" passes this
            // check.
            if (ActivityTypeDetails.ET.Lookup(new ActivityTypeDetailDto(act.ActivityType.Id)).UsedInStateMachine)
            {
                var actType = act.States[0].State.Id.ToString();
                foreach (var se in StateModel.Transitions)
                {
                    if (se.To.Id == actType && se.From.Id != "__START__" && se.From.Id != actType)
                    {
                        ret.Result = OperationResultDto.OpResult.Fail;
                        ret.ErrorMessages = new List<string>();
                        var h = $"{act.ActivityType.Name}-{act.DateFrom.ToShortDateString()}";
                        ret.ErrorMessages.Add($"Activity {h} is not in initial state");
                        return ret;
                    }
                }
            }
            if (act is null) throw new ApplicationException(SR.ExActivityNotFound);

            // Any nonzero Closed value blocks the move with a message naming the type and start
            // date.
            if (act.Closed != 0)
            {
                ret.Result = OperationResultDto.OpResult.Fail;
                ret.ErrorMessages = new List<string>();
                var g = $"{act.ActivityType.Name}-{act.DateFrom.ToShortDateString()}";
                ret.ErrorMessages.Add($"Activity {g} is closed");
                return ret;
            }
            var typeguid = act.ActivityType == null ? null : (Guid?)act.ActivityType.Id;

            var newstart = date;
            // Moving keeps the original time of day on the target day, using the raw TimeOfDay,
            // whereas the copy path first converts the time. A 14:00 end, for example, becomes
            // 14:00 on the target day.
            if (act.TimeStart.HasValue) newstart = newstart.Date.ToUtcDate().AddMilliseconds(act.TimeStart.Value.TimeOfDay.TotalMilliseconds);

            var newend = date;
            if (act.TimeEnd.HasValue) newend = newend.Date.ToUtcDate().AddMilliseconds(act.TimeEnd.Value.TimeOfDay.TotalMilliseconds);

            // The same helper as in the copy path is used, but it is given the existing activity
            // instead of a new one.
            ret = ActivityPersistanceHelper.ImUpdateActivity(newstart, newend, typeguid, act.ActivityNote, act.PlanNote, auditinfo, act, now, user, false, null, cropTime, false, null, true, false);
            if (act is not null && act.Id != Guid.Empty)
            {
                // The published message carries the new start and end, so listeners see the
                // rescheduled times once the transaction completes.
                MessageBusManager.Bus.PublishWhenTransactionCompletes(new ActivityChangedMessage(act.Owner.Id, act.Id, newstart, newend));
            }
            return ret;
        }

        #endregion


        #endregion

    }
}
