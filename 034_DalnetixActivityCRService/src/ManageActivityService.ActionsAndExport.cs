/*
 * Runs activity workflow actions through a state machine, searches and lists activities, offers
 * and renders PDF exports, and keeps the result note of an activity. Both action methods build a
 * process from an activity DTO with ProcessFactory and ask StateMachine for the valid transitions
 * of StateModel. PerformActionAsync then executes the transition picked by its action argument and
 * maps the process's action result onto an OperationResultDto. Search results become DTOs,
 * enriched with their type details and, for state-machine types, the Active ActivityState found by
 * GetCurrentState. Export templates are the current user's role templates that pass their validity
 * check and are also mapped to the activity's type in the planner settings.
 */
using Welvolor.StateMachine;
using Welvolor.Templates;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.ActivityCR.Service.Notification;
using Dalnetix.ActivityCR.Service.Settings;
using Dalnetix.ActivityCR.Service.StateMachine;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.Notification;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Templates;
using Serilog;
using Serilog.Events;
using Spring.Transaction.Interceptor;
using Spring.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.ActivityCR.Service
{

	public partial class ManageActivityService : IManageActivityService
	{
        /// <summary>
        /// Shared logger for the class; state model errors are written here before they are
        /// rethrown.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<ManageActivityService>();

        /// <summary>
        /// An existing activity takes its actions from its loaded detail. For a new one (actid
        /// null), a blank DTO owned by the current user in the __START__ state is evaluated
        /// instead, so the state machine offers the transitions that start an activity.
        /// </summary>
        private async Task<IList<ActionDto>> GetAvailableActionsAsync(Guid? actid, CancellationToken ct = default)
        {
            ActivityDto dto = new ActivityDto();
            if (actid.HasValue)
            {
                dto = await this.GetActivityDetailAsync(actid.Value, false, ct).ConfigureAwait(false);
                if (dto == null)
                {
                    // An id that loads no activity ends in an exception rather than an empty list.
                    throw new ArgumentNullException();
                }
                return dto.AvailableActions;
            }
            else
            {
                dto.OwnerId = SecurityService.CurrentUser.Id;
                dto.FSMState = new DramerexTypeDto { Key = "__START__" };
                return await this.GetAvailableActionsAsync(dto, ct).ConfigureAwait(false);
            }
        }

        [TransactionAttribute]
        public async Task<IList<ActionDto>> GetAvailableActionsAsync(ActivityDto dto, CancellationToken ct = default)
        {
            // The process carries no audit information and a trailing false argument, unlike the
            // one PerformActionAsync builds.
            var process = ProcessFactory.CreateProcess(dto, null, StateModel, false);
            try
            {
                // The transitions are queried with the same null and empty-string arguments as in
                // PerformActionAsync.
                IList<ITransition> transitions = await this.StateMachine.GetValidTransitionsAsync(StateModel, process, null, "", ct).ConfigureAwait(false);
                List<ActionDto> actions = new List<ActionDto>();
                // A null transition list is turned into an empty action list, so callers never
                // receive null.
                if (transitions == null)
                {
                    return actions;
                }
                foreach (ITransition transition in transitions)
                {
                    var aaction = new ActionDto()
                    {
                        Id = transition.Id,
                        Description = transition.Description,
                        IsVirtual = transition.IsVirtual,
                    };
                    actions.Add(aaction);
                    // A save transition among the valid ones marks the process as editable.
                    if (transition.Description == "__SAVE__")
                    {
                        process.IsEditable = true;
                    }
                }
                return actions;
            }
            catch (StateModelException sEx)
            {
                // The exception is logged and then rethrown unchanged with its original stack.
                Log.Error(sEx, sEx.Message);
                throw;
            }
        }

        /// <summary>
        /// Runs the transition named by action (the save transition also by its description) on a
        /// process built from the activity. The reply carries the activity as the actions left it;
        /// a failed action gives Fail with its messages, an action that waits for the user gives
        /// Warning with the user actions.
        /// </summary>
        [TransactionAttribute]
        public async Task<OperationResultDto<ActivityDto>> PerformActionAsync(string action, ActivityDto to, GeoAuditInfoDto? audit = null, CancellationToken ct = default)
        {
            // Both arguments are required; a null activity or action fails before any process is
            // built.
            AssertUtils.ArgumentNotNull(to, "activity");
            AssertUtils.ArgumentNotNull(action, "action");

            var process = ProcessFactory.CreateProcess(to, audit, StateModel);
            IList<ITransition> transitions = await this.StateMachine.GetValidTransitionsAsync(StateModel, process, null, "", ct).ConfigureAwait(false);
            // Lookup order: first a transition whose Id equals the action, ignoring case under the
            // invariant culture. Only when none matches and the action is exactly "__SAVE__"
            // (case-sensitive) is a transition taken by its Description. For example, "approve"
            // matches Id "Approve", but "__save__" never reaches the Description fallback.
            ITransition transition = transitions?.FirstOrDefault(x => x.Id.Equals(action, StringComparison.InvariantCultureIgnoreCase))
                ?? ("__SAVE__".Equals(action) ? transitions?.FirstOrDefault(x => x.Description == action) : null);
            // A null transition list, or no match at all, ends in a StateMachineException.
            if (transition == null)
            {
                throw new StateMachineException("Action not found.");
            }

            // The outcome is not returned by the call; it is read from the process afterwards.
            await this.StateMachine.ExecuteTransitionAsync(transition, process, ct).ConfigureAwait(false);
            var ar = process.GetActionResultDto<ActivityDto>();

            // The reply wraps process.Activity, the activity as the transition left it. For
            // outcomes other than Failed or UserActionRequired it keeps the result
            // OperationResultDto starts with.
            var res = new OperationResultDto<ActivityDto>(process.Activity) { Id = process.Activity.Id };
            if (ar.Result == StateMachineActionResult.Failed)
            {
                res.Result = OperationResultDto.OpResult.Fail;
                // On failure a null message list becomes an empty one. The warning branch below
                // copies Messages as they are.
                res.ErrorMessages = ar.Messages?.ToList() ?? new List<string>();
            }
            else if (ar.Result == StateMachineActionResult.UserActionRequired)
            {
                res.Result = OperationResultDto.OpResult.Warning;
                res.UserActions = ar.Actions;
                res.ErrorMessages = ar.Messages;
            }

            return res;
        }

        /// <summary>
        /// The activities of the owner (the current user when none is given) from the given day
        /// on, earliest first.
        /// </summary>
        [TransactionAttribute]
        public IList<ActivityDto> GetAssigned(Guid? owner, DateTime? from)
        {
            // The owner falls back to the current user. A single page from index 0 with size
            // int.MaxValue is requested, sorted by DateFrom ascending. Null is passed for the end
            // date, types and type keys, and false for openonly.
            var data = this.ActivityDao.SearchWithPaging(from, null, new List<Guid> { owner ?? this.SecurityService.CurrentUser.Id }, null, null, false,
                                                         0, int.MaxValue, "DateFrom", SortDirection.Ascending);
            return data.CurrentData.Select(x => x.CreateDto()).ToList();
        }

        [TransactionAttribute]
        public PagedDataDto<ActivityDto> SearchWithPaging(DateTime? from, DateTime? to, Guid? owner, IList<Guid> types, IList<string> typeskeys, bool openonly, PagingInfoDto paging, SortingInfoDto sorting)
        {
            // The restriction date is looked up for the given owner or, when none is given, for
            // the current user. It raises the start: a missing from, or a from earlier than the
            // limit, is replaced by the limit, while a later from stays.
            DateTime? limitdate = this.SecurityService.GetDataRestrictionDate(owner ?? this.SecurityService.CurrentUser.Id);
            if (limitdate.HasValue)
            {
                if (!from.HasValue || ((limitdate > from)))
                {
                    from = limitdate.Value;
                }
            }
            // Unlike the restriction lookup, a null owner reaches the DAO as a null owner list
            // rather than the current user. Paging and sorting are dereferenced, so both must be
            // non-null.
            var dao_res = this.ActivityDao.SearchWithPaging(from, to, owner == null ? null : new List<Guid>() { owner.Value }, types, typeskeys, openonly,
                                                            paging.PageIndex, paging.PageSize, sorting.SortingColumn, sorting.SortDirection);
            List<ActivityDto> atrecs = new List<ActivityDto>();
            foreach (Activity ract in dao_res.CurrentData)
            {
                var adto = ract.CreateDto();
                // Type details come from the ActivityTypeDetails enumeration table, matched by
                // type id; an unknown type leaves the detail null.
                var dt = ActivityTypeDetails.ET.FirstOrDefault(x => x.Id == adto.ActivityTypeId);
                adto.ActivityTypeDetail = dt;
                // The FSM state is looked up only for types used in the state machine. Other
                // activities keep whatever state CreateDto gave them.
                if (dt != null && dt.UsedInStateMachine)
                {
                    var state = GetCurrentState(ract);
                    if (state != null)
                    {
                        adto.FSMState = state.CreateStateDto();
                    }
                }
                atrecs.Add(adto);
            }
            // The total comes from the DAO, so it counts all matches rather than only this page.
            PagedDataDto<ActivityDto> dto_res = new PagedDataDto<ActivityDto>(atrecs, dao_res.TotalItems);
            return dto_res;
        }

		public IList<OrderedKeyNameDto> GetExportTemplates(ActivityDto act)
		{
			// The current user's print role templates are indexed by user id, and only those that
			// pass ObjectWithIdDto.IsValid on their ValidFrom/ValidTo dates are kept.
			List<OrderedKeyNameWithValidityDto> roletemplates = PrintTemplateRoles.ET[this.SecurityService.CurrentUser.Id].Where((OrderedKeyNameWithValidityDto x) => ObjectWithIdDto.IsValid(x.ValidFrom, x.ValidTo)).ToList();
			Guid acttypeid = act.ActivityTypeId;
			// When ActivityTypeId is empty, the id of the attached type detail is used instead.
			if ((acttypeid == Guid.Empty) && (act.ActivityTypeDetail != null))
				acttypeid = act.ActivityTypeDetail.Id;
			// The setting pairs an activity type id (Key) with a template id (Value); one type may
			// have several pairs. For example, pairs (T,A), (T,B) and (U,C) with type T allow
			// {A,B}, and role templates {B,C} then yield only B.
			var availableExportTemplates = PlannerSettingsProvider.Settings.ExportTemplateForActivityType;
			availableExportTemplates = availableExportTemplates.Where((System.Collections.Generic.KeyValuePair<Guid, Guid> x) => x.Key == acttypeid).ToList();
			var allowedtempl = availableExportTemplates.Select((System.Collections.Generic.KeyValuePair<Guid, Guid> x) => x.Value).ToList();
			// The result keeps the order of the role templates and copies only Id and Name.
			return roletemplates.Where((OrderedKeyNameWithValidityDto x) => allowedtempl.Contains(x.Id)).Select((OrderedKeyNameWithValidityDto x) => { OrderedKeyNameDto res = new OrderedKeyNameDto(); res.Id = x.Id; res.Name = x.Name; return res; }).ToList();
		}

		public async Task<AttachmentDto> Export(Guid actid, Guid? templateid, CancellationToken ct = default)
		{
            ActivityDto act = await this.GetActivityDetailAsync(actid, false, ct).ConfigureAwait(false);
            // The template processor is resolved anew on each export.
            var processor = this.ActivityServiceResolver.Resolve<ITemplateProcessor>();
			// The document is rendered as PDF, not DocX, with no seed image and the current user's
			// name as the creator login.
			DalnetixProcessingInfo procInfo = new DalnetixProcessingInfo()
			{
				IsPdf = true,
				CreateUserLogin = SecurityService.CurrentUser.Name,
				IncludeSeed = false,
				SeedImage = null,
				UseDocX = false
			};
			ActivityExportContext ctx = ActivityExportContext.Create(act);
            // A given template id is passed as its string form; otherwise the general default
            // activity export template is used.
            string tmpl = templateid.HasValue ? templateid.Value.ToString() : GeneralSettingsProvider.Settings.DefaultActivityExportTemplate;
            IDocument doc = processor.RenderDocument(tmpl, ctx, procInfo);
			// The rendered data is cast to a byte array, and the file name is built from the
			// activity id.
			return new AttachmentDto() { Name = $"export_{actid}.pdf", Data = (byte[])doc.Data };
		}
    
        #region Result

        /// <summary>
        /// Keeps one note per subject and result. The newest note for the person or institution and
        /// the result is looked up. Empty text flags it Deleted; other text updates it, or creates
        /// an ActivityNote owned by the activity owner with a caption formatted from DateFrom.
        /// Activities of any other kind are left untouched.
        /// </summary>
        private void UpdateResultNote(string notetxt, Activity act, StdQnrResult res)
        {
            var deleteNote = string.IsNullOrEmpty(notetxt);
            if (act is PersonActivity)
            {
                var pact = act as PersonActivity;
                // Notes are sorted by change date descending, so First picks the most recently
                // changed one.
                var notes = this.PersonNoteDao.GetNotes(pact.Person.Id, res.Id, 0, 0, nameof(Note.Changedate), SortDirection.Descending, null);
                PersonNote pnote = null;
                if (notes != null && notes.TotalItems > 0)
                {
                    pnote = notes.CurrentData.First();
                }
                if (deleteNote)
                {
                    if (pnote != null)
                    {
                        pnote.Flag = Dalnetix.Core.Domain.ObjectState.Deleted;
                    }
                }
                else
                {
                    if (pnote == null)
                    {
                        pnote = new PersonNote();
                        pnote.NoteType = new DramerexType(NoteTypes.ActivityNote.Id);
                        pnote.Owner = act.Owner;
                        pnote.Result = res;
                        pnote.Person = pact.Person;
                        pnote.Caption = string.Format(SR.MsgActivityNoteCaption, act.DateFrom);
                    }
                    pnote.TextPlain = notetxt;
                }
                // Saving covers both the update and the deletion flag; when deleting and no note
                // exists, nothing is saved.
                if (pnote != null)
                {
                    this.PersonNoteDao.Save(pnote);
                }
            }
            else
            {
                if (act is InstitutionActivity)
                {
                    var iact = act as InstitutionActivity;
                    // Mirrors the person branch, using the institution and its note DAO.
                    var notes = this.InstitutionNoteDao.GetNotes(iact.Institution.Id, res.Id, 0, 0, nameof(Note.Changedate), SortDirection.Descending, null);
                    InstitutionNote inote = null;
                    if (notes != null && notes.TotalItems > 0)
                    {
                        inote = notes.CurrentData.First();
                    }
                    if (deleteNote)
                    {
                        if (inote != null)
                        {
                            inote.Flag = Dalnetix.Core.Domain.ObjectState.Deleted;
                        }
                    }
                    else
                    {
                        if (inote == null)
                        {
                            inote = new InstitutionNote();
                            inote.NoteType = new DramerexType(NoteTypes.ActivityNote.Id);
                            inote.Owner = act.Owner;
                            inote.Result = res;
                            inote.Institution = iact.Institution;
                            inote.Caption = string.Format(SR.MsgActivityNoteCaption, act.DateFrom);
                        }
                        inote.TextPlain = notetxt;
                    }
                    if (inote != null)
                    {
                        this.InstitutionNoteDao.Save(inote);
                    }
                }
            }
        }

        #endregion Result

        /// <summary>
        /// Returns the first state flagged Active. It returns null when the list is null or empty
        /// or no state is Active.
        /// </summary>
        private ActivityState GetCurrentState(Activity act)
        {
            ActivityState res = null;
            if (act.States != null && act.States.Count > 0)
            {
                res = act.States.FirstOrDefault(x => x.Flag == Dalnetix.Core.Domain.ObjectState.Active);
            }
            return res;
        }

        /// <summary>
        /// Same rule as the Activity overload, applied to a CalendarActivity.
        /// </summary>
        private ActivityState GetCurrentState(CalendarActivity act)
        {
            ActivityState res = null;
            if (act.States != null && act.States.Count > 0)
            {
                res = act.States.FirstOrDefault(x => x.Flag == Dalnetix.Core.Domain.ObjectState.Active);
            }
            return res;
        }

        /// <summary>
        /// Single shared formatter instance, held statically.
        /// </summary>
        private static readonly ActivityDateFormater m_formater = new ActivityDateFormater();

        /// <summary>
        /// Fills FormatedFromTo. For a single-day activity the times are shown as HH:mm: 09:00 to
        /// 10:30 gives "09:00 - 10:30", and equal start and end gives "09:00". A day with no start
        /// time gives an empty string.
        /// </summary>
        public class ActivityDateFormater
        {
            public virtual void Format(ActivitySimpleDto asd)
            {
                if (asd.DateFrom == asd.DateTo)
                {
                    if (asd.TimeStart.HasValue)
                    {
                        if (asd.TimeEnd.HasValue)
                        {
                            if (asd.TimeEnd.Value == asd.TimeStart.Value)
                            {
                                asd.FormatedFromTo = $"{asd.TimeStart:HH:mm}";
                            }
                            else
                            {
                                asd.FormatedFromTo = $"{asd.TimeStart:HH:mm} - {asd.TimeEnd:HH:mm}";
                            }
                        }
                        else
                        {
                            asd.FormatedFromTo = $"{asd.TimeStart:HH:mm} - {asd.TimeEnd:HH:mm}";
                        }
                    }
                    else
                    {
                        asd.FormatedFromTo = string.Empty;
                    }
                }
                else
                {
                    // For a span of days, both dates are shown in short form under the current
                    // culture.
                    asd.FormatedFromTo = asd.DateFrom.ToShortDateString() + " - " + asd.DateTo.ToShortDateString();
                }
            }
        }

        [TransactionAttribute]
        public void SetCompleted(Guid activityId)
        {
            // The activity is loaded with the false flag; one whose Completed is already 1 is
            // returned without saving, so repeated calls write only once.
            var atr = this.ActivityDao.Find(activityId, false);
            if (atr.Completed == 1) { return; }
            atr.Completed = 1;
            this.ActivityDao.Save(atr);
        }
    }
}
