/*
 * Creates and updates activity records. UpdateActivity either loads an existing activity or builds
 * a new one through CreateActivity, then passes it to ImUpdateActivity. ImUpdateActivity sets
 * dates and completion, validates a DTO of the activity, saves it and then reconciles its targets
 * against the requested list. When the general settings turn on the activity state log, the same
 * call also writes creation and completion log entries through ActivityLogHelper. Questionnaire
 * results can be soft-deleted along the way through QnrResultDao.
 */
using Welvolor.StateMachine;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Dto;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.ActivityCR.Service.StateMachine;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Dalnetix.Validation.Service.Contract.Exception;
using Serilog;
using Spring.Context.Support;
using Spring.Transaction.Interceptor;
using Spring.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.ActivityCR.Service.Helpers
{
    /// <summary>
    /// Every collaborator is a public settable property that must be assigned before any method
    /// runs; none of them is null-checked here.
    /// </summary>
    public class ActivityPersistanceHelper : IActivityPersistanceHelper
    {
        private static readonly ILogger log = Log.ForContext<ActivityPersistanceHelper>();
        #region Properties
        public ISecurityService SecurityService { get; set; }
        public IValidationService ValidationService { get; set; }
        public IActivityDao ActivityDao { get; set; }
        public IInstitutionDao InstitutionDao { get; set; }
        public IPersonDao PersonDao { get; set; }
        public IWorkplaceDao WorkplaceDao { get; set; }
        public IUserDao UserDao { get; set; }
        public IActivityTargetDao ActivityTargetDao { get; set; }
        public ICacheService CacheService { get; set; }
        /// <summary>
        /// General settings provider to check whether state log should be used
        /// </summary>
        public ISettingsProvider<GeneralSettings> GeneralSettingsProvider { get; set; }
        /// <summary>
        /// Stores state-machine states and writes state log entries; it is only called once the
        /// saved activity has an id.
        /// </summary>
        public ActivityLogHelper ActivityLogHelper { get; set; }
        /// <summary>
        /// State machine qnr results dao
        /// </summary>
        public IDao<StdQnrResult> QnrResultDao { get; set; }
        /// <summary>
        /// Main state machine process factory instance
        /// </summary>
        public IProcessFactory ProcessFactory { get; set; }
        /// <summary>
        /// Main state machine instance
        /// </summary>
        public IStateMachine StateMachine { get; set; }
        /// <summary>
        /// Main state machine states instance
        /// Returns the persisted state model
        /// </summary>
        public IStateModel StateModel
        {
            // The model is fetched from ModelPersistence on every read, keyed by the
            // activity-states group key, so ModelPersistence must be set before StateModel is
            // used.
            get {
                return ModelPersistence.GetPersisted(ActivityStates.ET.GroupKey);
            }
        }
        /// <summary>
        /// State machine process persistence support, used by state machine in order to persist processes during transitions
        /// </summary>
        public IProcessPersistenceSupport ProcessPersistence { get; set; }
        /// <summary>
        /// State machine model persistence support
        /// </summary>
        public IStateModelPersistenceSupport ModelPersistence { get; set; }
        #endregion

        #region Activity creation/updation

        /// <summary>
        /// Builds an unsaved activity of the subclass matching type and attaches its subject; an
        /// ActivityType not handled here returns null. Subject id is required for institution,
        /// person and user activities but ignored for multi-target ones.
        /// </summary>
        public virtual Activity CreateActivity(ActivityType type, Guid? subjectid,
            List<ActivityTargetDto> targets = null)
        {
            Activity result = null;

            if (type == ActivityType.Institution)
            {
                AssertUtils.ArgumentNotNull(subjectid, "Subject id");
                InstitutionActivity act = new InstitutionActivity();
                Institution inst = InstitutionDao.Find(subjectid.Value, false);
                AssertUtils.ArgumentNotNull(inst, "Institution");

                act.Institution = inst;
                // GeoUnit and Address both come from the institution's address, so the institution
                // must have one.
                act.Geounit = inst.Address.GeoUnit;
                act.Address = inst.Address;
                result = act;
            }
            else if (type == ActivityType.Person)
            {
                AssertUtils.ArgumentNotNull(subjectid, "Subject id");
                PersonActivity act = new PersonActivity();
                // The subject id may be either a workplace id or a person id; the workplace lookup
                // is tried first and the person lookup is used only when it finds nothing.
                Workplace wp = WorkplaceDao.Find(subjectid.Value, false);
                Person prs = null;
                if (wp == null)
                {
                    prs = PersonDao.Find(subjectid.Value, false);
                    // Only workplaces whose address is active are considered, and a primary one
                    // sorts first; with one inactive primary and one active secondary, the
                    // secondary is chosen.
                    wp = prs.Workplaces.Where(x => x.Address.IsActive).OrderByDescending(w => w.Primary).FirstOrDefault();
                }
                else
                {
                    prs = wp.Person;
                }
                AssertUtils.ArgumentNotNull(prs, "Person");
                act.Person = prs;
                act.Workplace = wp;
                act.Geounit = wp.Address.GeoUnit;
                act.Specialization = wp.Spec1;
                result = act;
            }
            else if (type == ActivityType.User)
            {
                AssertUtils.ArgumentNotNull(subjectid, "Subject id");
                UserActivity act = new UserActivity();
                User usr = UserDao.Find(subjectid.Value, false);
                act.User = usr;
                result = act;
            }
            else if (type == ActivityType.MultiTarget)
            {
                // Targets are built in memory only; they are written to the database later by
                // ImUpdateActivity, not by this method.
                result = new MultitargetActivity();
                PopulateTargets(result, targets);
            }
            return result;
        }

        /// <summary>
        /// Replaces act.Targets with a new list, even when targets is null. Entries whose
        /// SubjectType is neither 10 nor 12 are skipped, and a person or institution that cannot be
        /// found fails the assertion.
        /// </summary>
        private void PopulateTargets(Activity act, List<ActivityTargetDto> targets)
        {
            act.Targets = new List<ActivityTarget>();
            if (targets != null)
            {
                foreach (ActivityTargetDto target in targets)
                {
                    //person target
                    if (target.SubjectType == 10)
                    {
                        PersonActivityTarget t = new PersonActivityTarget();
                        // As in CreateActivity, the subject id is resolved as a workplace first
                        // and falls back to a person id.
                        Workplace wp = WorkplaceDao.Find(target.SubjectId, false);
                        if (wp == null)
                        {
                            t.Person = PersonDao.Find(target.SubjectId, false);
                        }
                        else
                        {
                            t.Person = wp.Person;
                        }
                        AssertUtils.ArgumentNotNull(t.Person, "Person");
                        t.Sorder = target.Sorder;

                        act.Targets.Add(t);
                    }
                    //institution target
                    else if (target.SubjectType == 12)
                    {
                        InstitutionActivityTarget t = new InstitutionActivityTarget();
                        t.Institution = InstitutionDao.Find(target.SubjectId, false);
                        AssertUtils.ArgumentNotNull(t.Institution, "Institution");
                        t.Sorder = target.Sorder;

                        act.Targets.Add(t);
                    }
                }
            }
        }

        /// <summary>
        /// Runs in one Spring transaction; ImUpdateActivity is called directly on this instance, so
        /// its saves, log entries and target writes fall inside the same transaction.
        /// </summary>
        [Transaction]
        public virtual OperationResultDto UpdateActivity(
            Guid? id,
            DateTime? datefrom,
            DateTime? dateto,
            ActivityTimeRange? timerange,
            Guid? acttype,
            Guid? subjectid, ActivityType subjecttype, string note, string plannote,
            Guid? repid,
            GeoAuditInfoDto auditinfo,
            decimal? percentage = null,
            Guid? stateid = null,
            bool? force = false,
            List<ActivityTargetDto> targets = null,
            bool forceSystemActivity = false,
            Guid? contractId = null)
        {
            Activity act;
            // A single timestamp is taken once and reused for Adddate, Changedate and the default
            // audit date, so all of them match.
            var now = DateTime.Now.ToUtcKind();
            string user = SecurityService.CurrentUser.Login;
            if (GeneralSettingsProvider.Settings.UseActivityStateLog)
            {
                // When device time or GPS coordinates must be logged, the caller has to supply
                // audit info.
                if (GeneralSettingsProvider.Settings.LogDeviceTime || GeneralSettingsProvider.Settings.LogGPSCoordinates)
                {
                    AssertUtils.ArgumentNotNull(auditinfo, "AuditInfo");
                }
                // Without device-time logging, a missing audit info is replaced by one dated now,
                // because the log entries written later read auditinfo.Date.
                if (!GeneralSettingsProvider.Settings.LogDeviceTime && auditinfo == null)
                {
                    auditinfo = new GeoAuditInfoDto() { Date = now };
                }
            }

            bool isnew;
            // A null id or Guid.Empty both mean a new activity is created; any other id must match
            // an existing activity.
            if (id.HasValue && id.Value != Guid.Empty)
            {
                act = ActivityDao.Find(id.Value, false);
                isnew = false;

                AssertUtils.ArgumentNotNull(act, "Activity");
            }
            else
            {
                AssertUtils.ArgumentNotNull(acttype, "Activity type id");
                // A user activity with no subject defaults to the current user.
                if (subjecttype == ActivityType.User && subjectid == null)
                {
                    subjectid = SecurityService.CurrentUser.Id;
                }
                ActivityTypeDetailDto type = ActivityTypeDetails.ET.Lookup(new ActivityTypeDetailDto(acttype.Value));
                // For a double-visit summary the roles are swapped: with subjectid X and no repid,
                // repid becomes X and the subject becomes the current user. When repid is already
                // set, X is discarded.
                if (type.IsDoubleVisitSummary)
                {
                    if (!repid.HasValue && subjectid.HasValue)
                    {
                        repid = subjectid;
                    }
                    subjectid = SecurityService.CurrentUser.Id;
                }
                // A new activity needs either a start date or a time range; an existing one may be
                // updated with neither.
                if (datefrom == null && timerange == null)
                {
                    throw new ArgumentNullException("Date or time not specified.");
                }

                act = CreateActivity(subjecttype, subjectid, targets);
                isnew = true;

                act.ActivityType = new DramerexType { Id = type.Id, Key = type.Key };
                act.Adddate = now;
                act.Adduser = user;
                // New activities start open and incomplete, active, owned by the current user and
                // with the default origin.
                act.Closed = 0;
                act.Completed = 0;
                act.Flag = Core.Domain.ObjectState.Active;
                act.Owner = new User(SecurityService.CurrentUser.Id);
                act.Origin = ObjectOrigin.Default;
                if (repid != null)
                {
                    act.RelBe2 = repid;
                    act.Relbe2Type = 90;
                }
                act.PercentageDuration = percentage;
                act.ContractId = contractId;
            }

            // The calls from here never crop times and never remove results; those options are
            // only reachable by calling ImUpdateActivity directly.
            return ImUpdateActivity(datefrom, dateto, acttype, note, plannote, auditinfo, act, now, user, isnew, stateid, false, force, targets, false, forceSystemActivity);
        }

        /// <summary>
        /// Applies the changes to act and validates it. On acceptance it saves the activity and its
        /// targets and returns the saved id; otherwise it returns the validation messages without
        /// saving.
        /// </summary>
        public virtual OperationResultDto ImUpdateActivity(
            DateTime? datefrom,
            DateTime? dateto,
            Guid? acttype,
            string note,
            string plannote,
            GeoAuditInfoDto auditinfo,
            Activity act,
            DateTime now,
            string user,
            bool isnew,
            Guid? stateid = null,
            bool cropTime = false,
            bool? force = false,
            List<ActivityTargetDto> targets = null,
            bool? removeResult = false,
            bool forceSystemActivity = false)
        {

            // A null target list is treated as empty, which later means every existing target is
            // deleted unless the activity is multi-target.
            if (targets == null)
            {
                targets = new List<ActivityTargetDto>();
            }
            if (datefrom.HasValue)
            {
                // Dates are stored as date-only UTC values; the time of day is kept separately in
                // TimeStart and TimeEnd.
                act.DateFrom = datefrom.Value.Date.ToUtcDate();
                if (dateto.HasValue)
                {
                    act.DateTo = dateto.Value.Date.ToUtcDate();
                }
                // A start time is only stored when the UTC hour of datefrom is non-zero; a value
                // at UTC midnight is treated as a whole-day activity and leaves TimeStart and
                // TimeEnd unchanged. With no dateto, TimeEnd is left unchanged, as DateTo is.
                if (datefrom.Value.ToUniversalTime().Hour != 0)
                {
                    // With cropTime both times are cleared. Otherwise, a datefrom at 09:30 UTC
                    // with no dateto sets TimeStart and keeps the previous TimeEnd.
                    act.TimeStart = cropTime ? null : datefrom.Value.ToUtcKindWithConverter();
                    act.TimeEnd = cropTime ? null : dateto.ToUtcKindWithConverter() ?? act.TimeEnd;
                }
            }
            // Completion is only re-evaluated when both the activity type and an end date are
            // given.
            if (acttype.HasValue && dateto.HasValue)
            {
                ActivityTypeDetailDto type =
                    ActivityTypeDetails.ET.FirstOrDefault(x =>
                        (x.CanHaveCr || x.AllowMultipleCr || x.UsedInStateMachine || x.IsSystemActivity) && x.Id == acttype.Value);
                // A type with none of the CR, multiple-CR, state-machine or system flags needs no
                // report, so the activity is marked complete with status NotRequired.
                if (type == null)
                {
                    act.ActivityRepStatus = Contract.Dto.ActivityRepStatus.NotRequired;
                    act.Completed = 1;
                }
                else if (type != null && type.UsedInStateMachine && stateid != null)
                {
                    // A state-machine activity completes only when the given state is one of the
                    // model's termination states. The ids of those states are parsed into Guids
                    // for comparison.
                    if (StateModel.States.Where(x => x.IsTerminationState)
                        .Select(x => new Guid(x.Id)).ToList().Contains(stateid.Value))
                    {
                        act.Completed = 1;
                    }
                }
                else if (type != null && type.IsSystemActivity)
                {
                    act.Completed = 1;
                }
            }


            ValidationResultsDto validationResult = null; //validacija trenutne aktivnosti
            OperationResultDto result = new OperationResultDto();

            ActivityDto dto = null;

            #region Validation
            try
            {
                dto = act.CreateDto();
                // For a multi-target activity sent without targets, its current active targets are
                // used instead, so validation and the reconciliation below see the existing set
                // and delete nothing.
                if (dto.Type == ActivityType.MultiTarget && !targets.Any())
                {
                    targets = act.Targets.Where(x => x.Flag == ObjectState.Active).Select(ActivityExt.CreateDto).ToList();
                }
                dto.Targets = targets;
                // When no UpdateActivity validation is defined, the update is accepted as OK.
                if (ValidationService.IsValidationDefined("UpdateActivity"))
                {
                    validationResult = ValidationService.Validate(dto, "UpdateActivity",
                        new Dictionary<string, object>
                        {
                            {"auditinfo", auditinfo },
                            {"forceSystemActivity", forceSystemActivity }
                        });
                }
                else
                {
                    validationResult = new ValidationResultsDto(ValidationResult.OK);
                }
            }
            catch (NoValidatorFoundException ex)
            {
                log.Error(ex, ex.Message);
                validationResult = new ValidationResultsDto(ValidationResult.OK);
            }
            #endregion

            // OK always saves. A warning saves an existing activity, but a new one only when force
            // is true; for example, a new activity with a warning and force false returns the
            // warning unsaved.
            if (validationResult.Result == ValidationResult.OK ||
                (validationResult.Result == ValidationResult.Warning && ((force ?? false) || !isnew)))
            {
                if (forceSystemActivity)
                {
                    Log.Debug($"Forced SystemActivity successfully created: {dto?.Id}.");
                }
                #region Activity saving
                //ako imamo rezultate i radi se o brisanju aktivnosti sve rezultate brišemo na soft
                if (act.Results.Count > 0 && (removeResult ?? false))
                {
                    // Results are soft-deleted one by one, and the activity then returns to
                    // incomplete with no report required.
                    foreach (StdQnrResult r in act.Results)
                    {
                        DeleteResult(r);
                    }
                    act.Completed = 0;
                    act.ActivityRepStatus = Contract.Dto.ActivityRepStatus.NotRequired;
                }
                List<Dalnetix.Common.Domain.ActivityTarget> oldtargets = new List<ActivityTarget>();
                if (!isnew)
                {
                    // The old targets must be captured before act.Targets is cleared below,
                    // because the reconciliation compares against them.
                    oldtargets = act.Targets.ToList();
                }
                // The collection is cleared before Save; targets are written separately through
                // ActivityTargetDao after the activity has an id.
                act.Targets = null;
                act.ActivityNote = note;
                act.PlanNote = plannote;
                act.Changedate = now;
                act.Changeuser = user;
                act = ActivityDao.Save(act);
                result.Id = act.Id;
                // The saved activity is evicted right after Save, and the same instance is then
                // used as the owner of new targets and in the log entries.
                ActivityDao.Evict(act);
                if (stateid != null)
                {
                    // StoreFMSState's return value replaces stateid, and that value is what the
                    // log entries below record.
                    stateid = ActivityLogHelper.StoreFMSState(act.Id, stateid.Value, auditinfo != null? auditinfo.Date : now);
                }
                if (GeneralSettingsProvider.Settings.UseActivityStateLog)
                {
                    if (isnew)
                    {
                        // Needs auditinfo to be non-null; UpdateActivity guarantees this when the
                        // state log is on, but direct callers must ensure it themselves.
                        ActivityLogHelper.CreateLogEntry(act, 
                            null, 
                            ActivityStateLogTypes.ActivityCreated.Id, 
                            auditinfo.Date, 
                            auditinfo.Latitude, 
                            auditinfo.Longitude, 
                            auditinfo.Accuracy, stateid);
                    }

                    // A completion entry is written on every accepted update of a completed
                    // activity, not only when it first becomes complete.
                    if (act.Completed > 0)
                    {
                        ActivityLogHelper.CreateLogEntry(act, 
                            null, 
                            ActivityStateLogTypes.Completed.Id, 
                            auditinfo.Date, 
                            auditinfo.Latitude, 
                            auditinfo.Longitude, 
                            auditinfo.Accuracy, stateid);
                    }
                }

                #endregion

                #region Targets saving
                // Targets are matched by SubjectId. With old {A, B} and new {B, C}, A is deleted,
                // B is reactivated if it was flagged deleted, and C is saved as a new target.
                if (oldtargets.Any())
                {
                    foreach (Dalnetix.Common.Domain.ActivityTarget old in oldtargets)
                    {
                        ActivityTargetDto otdto = old.CreateDto();
                        //ako je u novom skupu nema više ga brišemo
                        if (targets.FirstOrDefault(x => x.SubjectId == otdto.SubjectId) == null)
                        {
                            ActivityTargetDao.Delete(old);
                        }
                        else
                        {
                            //pretvaramo ga u aktivnog (ako je neaktivan)
                            if (old.Flag == ObjectState.Deleted)
                            {
                                old.Flag = ObjectState.Active;
                                ActivityTargetDao.Save(old);
                            }
                        }
                    }

                    //novi targetsubjekt dodajemo ako do sad ne postoje;
                    IEnumerable<ActivityTargetDto> oldtargetsAsDtos = oldtargets.Select(x => x.CreateDto());

                    // Only subjects absent from the old set are added, so a subject present in
                    // both lists is never saved twice.
                    foreach (ActivityTargetDto t in targets)
                    {
                        if (oldtargetsAsDtos.FirstOrDefault(x => x.SubjectId == t.SubjectId) == null)
                        {
                            SaveTarget(act, t);
                        }
                    }
                }
                else
                {
                    // With no old targets, for example on a new activity, every requested target
                    // is saved.
                    foreach (ActivityTargetDto target in targets)
                    {
                        SaveTarget(act, target);
                    }
                }
                #endregion
            }
            else if (validationResult.Result == ValidationResult.Warning)
            {
                // A warning that was not accepted returns the unsaved activity as a DTO with the
                // resolved warning messages, so the caller can confirm and retry with force.
                result = new OperationResultDto<ActivityDto>(act.CreateDto());
                result.ErrorMessages = new List<string>();
                result.ErrorMessages = validationResult.Errors.GetResolvedErrors("warning", ContextRegistry.GetContext()).OfType<string>().ToList();
                result.Result = OperationResultDto.OpResult.Warning;
            }
            else if (validationResult.Errors.Providers.Contains("warning_stopper"))
            {
                // Errors from the warning_stopper provider fail the call but still return the
                // activity DTO together with their messages.
                result = new OperationResultDto<ActivityDto>(act.CreateDto());
                result.ErrorMessages = new List<string>();
                result.ErrorMessages = validationResult.Errors.GetResolvedErrors("warning_stopper", ContextRegistry.GetContext()).OfType<string>().ToList();
                result.Result = OperationResultDto.OpResult.Fail;
            }
            else
            {
                // Any other outcome fails with the resolved error messages and no DTO.
                result.ErrorMessages = validationResult.Errors.GetResolvedErrors("error", ContextRegistry.GetContext()).OfType<string>().ToList();
                result.Result = OperationResultDto.OpResult.Fail;
            }
            return result;
        }


        /// <summary>
        /// Any SubjectType other than 10 is saved as an institution target. A person target
        /// resolves its subject id as a workplace first, falling back to a person.
        /// </summary>
        private void SaveTarget(Activity act, ActivityTargetDto target)
        {
            if (target.SubjectType == 10)
            {
                PersonActivityTarget t = new PersonActivityTarget();
                Workplace wp = WorkplaceDao.Find(target.SubjectId, false);
                if (wp == null)
                {
                    t.Person = PersonDao.Find(target.SubjectId, false);
                }
                else
                {
                    t.Person = wp.Person;
                }
                t.Activity = act;
                t.Sorder = target.Sorder;

                ActivityTargetDao.Save(t);
            }
            //institution target
            else
            {
                InstitutionActivityTarget t = new InstitutionActivityTarget();
                t.Activity = act;
                t.Sorder = target.Sorder;
                // The institution is referenced by id only, without a lookup, so its existence is
                // not checked here.
                t.Institution = new Institution { Id = target.SubjectId };
                ActivityTargetDao.Save(t);
            }
        }

        /// <summary>
        /// Soft-deletes a result by flagging it Deleted and stamping the change date. It always
        /// returns true.
        /// </summary>
        public bool DeleteResult(StdQnrResult res)
        {
            DateTime now = DateTime.Now.ToUtcKind();
            res.Changedate = now;
            res.Flag = ObjectState.Deleted;
            QnrResultDao.Save(res);
            return true;
        }

        #endregion
    }
}
