/*
 * Wraps one ActivityVO and turns its fields into visit and report flags, editing helpers and
 * persistence calls, which go through the ActivityDO singleton. The id and VO constructors and the
 * Values and ValuesVO accessors give the VO a default activity type when it has none, so later
 * code can read Type. Report status is cached on the VO: getReportStatus reuses a stored
 * QuestionaireResult or asks ActivityDO and stores what comes back, and save, find, setClosed and
 * the referenced-object updates call it afterwards. Person or institution data is loaded on demand
 * before it is copied into the VO. BuildDictionaryForReplacements gathers owner, target, earlier
 * report and target-list values under bracketed placeholder keys.
 */
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.CombinedVOs;
using welvolor.dalnetix.Core.Values.StateMachine;
using Dalnetix.Resources;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Implements IBusinessObject, whose ValuesVO accessor returns the same VO that Values returns.
    /// </summary>
    public class ActivityBO : IBusinessObject
    {
        /// <summary>
        /// Starts as an empty ActivityVO, so the parameterless constructor never leaves _vo null;
        /// its Type is filled only when Values or ValuesVO is first read.
        /// </summary>
        private ActivityVO _vo = new ActivityVO();

        public ActivityBO()
        {
        }

        /// <summary>
        /// The VO carries only the id here; its other fields stay unset until find or ensureLoaded
        /// reads the record.
        /// </summary>
        public ActivityBO(Guid pId)
        {
            this._vo = new ActivityVO(pId);
            this.ensureTypeAssigned();
        }

        /// <summary>
        /// A null argument is replaced by a new VO, so members that read _vo do not have to check
        /// for null.
        /// </summary>
        public ActivityBO(ActivityVO pVO)
        {
            this._vo = pVO == null ? new ActivityVO() : pVO;
            this.ensureTypeAssigned();
        }

        public ActivityBO(ActivityVO pVO, DataRow pDr)
        {
            this._vo = pVO == null ? new ActivityVO() : pVO;
            // The default type is assigned before the row is read, so populateVO works on a VO
            // whose Type is already set.
            this.ensureTypeAssigned();
            // Populates _vo, which is pVO or, when pVO is null, a fresh ActivityVO.
            ActivityDO.Instance.populateVO(this._vo, pDr, false);
        }

        /// <summary>
        /// Both the getter and the setter call ensureTypeAssigned, so a VO handed in or edited with
        /// a null Type gets the default type on the next access.
        /// </summary>
        public ActivityVO Values
        {
            get
            {
                this.ensureTypeAssigned();
                return this._vo;
            }
            set
            {
                this._vo = value;
                this.ensureTypeAssigned();
            }
        }

        public IValueObject ValuesVO
        {
            get
            {
                this.ensureTypeAssigned();
                return _vo;
            }
        }

        public bool IsNew => this._vo.IsNew;
        /// <summary>
        /// A district counts only when it is set and not new, so an unsaved placeholder district
        /// reads as no district.
        /// </summary>
        public bool HasDistrict => this._vo.District != null && !this._vo.District.IsNew;
        public bool HasSpecialization => this._vo.Specialization != null && !this._vo.Specialization.IsNew;
        public bool IsVisit => this._vo.Type.IsVisit;

        public bool IsPersonVisit
        {
            get
            {
                // Both conditions must hold: a visit whose referenced group is Institutions, or a
                // non-visit type that points at a person, is not a person visit.
                return this.IsVisit && this._vo.ReferencedObjectTypeGroup.Equals(TypeVO.TypeGroup.Persons);
            }
        }

        public bool IsInstitutionVisit
        {
            get
            {
                return this.IsVisit && this._vo.ReferencedObjectTypeGroup.Equals(TypeVO.TypeGroup.Institutions);
            }
        }

        public bool HasNextActivityPlanned => this._vo.PlanNextActivity != null;
        public bool CanBeClosed => !this._vo.Closed;

        public bool HasUncompletedContactReport
        {
            get
            {
                // getReportStatus may query ActivityDO when no questionnaire result is cached;
                // only the statuses other than Unknown, NotRequired and Completed count as an open
                // report.
                ActivityVO.ActivityReportStatus reportStatus = this.getReportStatus();
                return !reportStatus.Equals(ActivityVO.ActivityReportStatus.Unknown) && !reportStatus.Equals(ActivityVO.ActivityReportStatus.NotRequired) && !reportStatus.Equals(ActivityVO.ActivityReportStatus.Completed);
            }
        }

        public bool ContactReportAllowed
        {
            get
            {
                // ensureLoaded runs first so that the type flags and the report status are current
                // before they are checked.
                this.ensureLoaded();
                // Checks run in order: a future date or a type without contact reports rules it
                // out. A closed activity then needs a Completed report. An open one is refused
                // only for Unknown or NotRequired. Example: an open activity dated today whose
                // status is neither of those returns true.
                if (this.IsInFuture)
                    return false;
                if (!this.Values.Type.CanHaveContactReport)
                    return false;
                ActivityVO.ActivityReportStatus reportStatus = this.getReportStatus();
                if (this.IsClosed)
                {
                    if (!reportStatus.Equals(ActivityVO.ActivityReportStatus.Completed))
                        return false;
                }
                else if (reportStatus.Equals(ActivityVO.ActivityReportStatus.Unknown) || reportStatus.Equals(ActivityVO.ActivityReportStatus.NotRequired))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Reads a value stored on the VO, unlike ContactReportAllowed, which derives the answer
        /// from date, type and report status.
        /// </summary>
        public bool IsContactReportAllowed => this.Values.IsContactReportAllowed;

        public bool IsInFuture
        {
            get
            {
                // Only calendar dates are compared and the time of day is dropped. A DateFrom of
                // today at 23:59 is not in the future, while tomorrow at 00:01 is.
                DateTime pa = new DateTime(this._vo.DateFrom.Year, this._vo.DateFrom.Month, this._vo.DateFrom.Day);
                DateTime b = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
                return pa > b;
            }
        }

        /// <summary>
        /// DateTime.MinValue marks an unset time, and both start and end must differ from it.
        /// </summary>
        public bool HasTimeEntered => !this._vo.TimeStart.Equals(DateTime.MinValue) && !this._vo.TimeEnd.Equals(DateTime.MinValue);
        public bool IsClosed => this._vo.Closed;
        public bool HasReferencedObject => this._vo.ReferencedObject != null && !this._vo.ReferencedObject.IsNew;
        /// <summary>
        /// Uses 24-hour HH:mm, so an unset MinValue time prints as "00:00";
        /// getTimeFormattedForDisplay checks for MinValue to avoid that.
        /// </summary>
        public string TimeStartFormatted => this._vo.TimeStart.ToString("HH:mm");
        public string TimeEndFormatted => this._vo.TimeEnd.ToString("HH:mm");
        public ActivityUpdateRequestBO UpdateRequest { get; set; }

        public bool PersonDetailEnabled
        {
            get
            {
                // Person visits, double visits with assessment and person service visits always
                // enable person details. Any other type enables them only when some target
                // references a person, and a null Targets list gives false.
                if (!this.IsPersonVisit && !this.Values.Type.IsDoubleVisitWithAssessment && !this.Values.Type.IsServiceVisitPerson)
                    return this.Values.Targets != null && this.Values.Targets.Any<ActivityTargetVO>(t => t.Person != null);
                return true;
            }
        }

        /// <summary>
        /// Static lookups and the report status are refreshed even for a new VO, which then returns
        /// false. A saved VO returns true when it is already loaded or when find succeeds.
        /// </summary>
        public bool ensureLoaded()
        {
            this.setLinkedStaticObjects();
            if (this._vo.ReportStatus.Equals(ActivityVO.ActivityReportStatus.Unknown))
                this.getReportStatus();
            if (this._vo.IsNew)
                return false;
            return this._vo.IsLoaded || this.find();
        }

        public static ActivityVO createActivity(ActivityTypeVO pType)
        {
            ActivityVO activityVo = new ActivityVO(pType);
            // Absence-group types get a whole-day range, and every other type gets a custom range
            // with explicit times.
            if (pType.ActivityGroup.Equals(ActivityTypeVO.ActivityGroupType.ABSENCE))
                activityVo.TimeRange = ActivityVO.ActivityTimeRangeType.Day;
            else
                activityVo.TimeRange = ActivityVO.ActivityTimeRangeType.Custom;
            return activityVo;
        }

        public void setDay(ScheduleDayBO pDay)
        {
            // Links both ways: the VO takes the day and uses its date for both DateFrom and
            // DateTo, making this a single-day activity, and the day receives this VO through
            // addActivity.
            this.Values.ScheduleDay = pDay.Values;
            this.Values.DateFrom = pDay.Values.Date;
            this.Values.DateTo = pDay.Values.Date;
            pDay.addActivity(this.Values);
        }

        public void updateActivityValues(
          IBusinessObject pReferencedObject,
          ActivityVO.ActivityTimeRangeType pTimeRange,
          DateTime pStartTime,
          DateTime pEndTime)
        {
            // Times are applied first. The reference is then updated only when the runtime type is
            // exactly PersonBO or InstitutionBO, because GetType equality does not match
            // subclasses. Any other business object leaves the reference unchanged.
            this.updateActivityValues(pTimeRange, pStartTime, pEndTime);
            if (pReferencedObject.GetType().Equals(typeof(PersonBO)))
                this.updateActivityValues((PersonBO)pReferencedObject);
            if (!pReferencedObject.GetType().Equals(typeof(InstitutionBO)))
                return;
            this.updateActivityValues((InstitutionBO)pReferencedObject);
        }

        public static int getCountForOwnerRefBeTypeInTimeRange(
          Guid pOwnerId,
          DateTime pDateFrom,
          DateTime pDateTo,
          Guid activityTypeId,
          Guid? RefBeId)
        {
            return ActivityDO.Instance.getCountForOwnerRefBeTypeInTimeRange(pOwnerId, pDateFrom, pDateTo, activityTypeId, RefBeId);
        }

        public void updateActivityValues(
          PersonBO pPerson,
          ActivityVO.ActivityTimeRangeType pTimeRange,
          DateTime pStartTime,
          DateTime pEndTime)
        {
            this.updateActivityValues(pTimeRange, pStartTime, pEndTime);
            this.updateActivityValues(pPerson);
        }

        public void updateActivityValues(
          InstitutionBO pInstitution,
          ActivityVO.ActivityTimeRangeType pTimeRange,
          DateTime pStartTime,
          DateTime pEndTime)
        {
            this.updateActivityValues(pTimeRange, pStartTime, pEndTime);
            this.updateActivityValues(pInstitution);
        }

        public void updateActivityValues(
          ActivityVO.ActivityTimeRangeType pTimeRange,
          DateTime pStartTime,
          DateTime pEndTime)
        {
            // The overloads that set times end here. Nothing checks that the start comes before
            // the end.
            this._vo.TimeRange = pTimeRange;
            this._vo.TimeStart = pStartTime;
            this._vo.TimeEnd = pEndTime;
        }

        public void updateActivityValues(
          ActivityVO.ActivityTimeRangeType pTimeRange,
          object pStartTime,
          object pEndTime)
        {
            // Anything that is not a boxed DateTime, such as DBNull.Value or a string, becomes
            // MinValue, the unset-time marker used by HasTimeEntered and the display helpers.
            if (pStartTime == null || !pStartTime.GetType().Equals(typeof(DateTime)))
                pStartTime = DateTime.MinValue;
            if (pEndTime == null || !pEndTime.GetType().Equals(typeof(DateTime)))
                pEndTime = DateTime.MinValue;
            this.updateActivityValues(pTimeRange, (DateTime)pStartTime, (DateTime)pEndTime);
        }

        public void updateActivityValues(
          PersonBO pPerson,
          UserVO pUser,
          ActivityTypeVO.ActivityTypes pType)
        {
            // The person update sets a default type only if none exists. Only
            // DoubleVisitWithAssessment then replaces it with the list entry, and other enum
            // values keep the current type. The user goes into ReferencedRelatedObject2.
            this.updateActivityValues(pPerson);
            if (pType == ActivityTypeVO.ActivityTypes.DoubleVisitWithAssessment)
                this._vo.Type = DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.getDoubleVisitWithAssesment();
            this._vo.ReferencedRelatedObject2 = pUser;
        }

        public void updateActivityValues(PersonBO pPerson, UserVO pUser)
        {
            this.updateActivityValues(pPerson);
            this._vo.ReferencedRelatedObject2 = pUser;
        }

        public void updateActivityValues(InstitutionBO pInstitution, UserVO pUser)
        {
            this.updateActivityValues(pInstitution);
            this._vo.ReferencedRelatedObject2 = pUser;
        }

        public void updateActivityValues(PersonBO pPerson)
        {
            // The system default type is used only when none is set, so an explicit type is kept.
            if (this._vo.Type == null)
                this._vo.Type = DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.getDefaultActivityType(SystemInfoBO.GetDefaultActivityType());
            // An unloaded person is loaded together with its workplace. A loaded person whose
            // workplace is not loaded has only the workplace fetched.
            if (!pPerson.IsLoaded)
                pPerson.findWithWorkplace(false, false);
            else if (pPerson.Workplace != null && !pPerson.Workplace.IsLoaded)
                pPerson.Workplace.find();
            this._vo.ReferencedObject = pPerson.Values;
            // Without a workplace the method stops with just the person referenced, and the report
            // status is not refreshed.
            if (pPerson.Workplace == null)
                return;
            this._vo.ReferencedRelatedObject1 = pPerson.Workplace.Values;
            // The specialization and district come from the workplace, using Specialization1 and
            // the GeoUnit of its address.
            this._vo.Specialization = pPerson.Workplace.Values.Specialization1;
            if (pPerson.Workplace.Values.Address != null)
            {
                if (!pPerson.Workplace.Values.Address.IsLoaded)
                    new AddressBO(pPerson.Workplace.Values.Address).find();
                this._vo.District = pPerson.Workplace.Values.Address.GeoUnit;
            }
            this.getReportStatus();
        }

        public void updateActivityValues(InstitutionBO pInstitution)
        {
            if (this._vo.Type == null)
                this._vo.Type = DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.getInstitutionVisit();
            if (!pInstitution.IsLoaded)
                pInstitution.find();
            this._vo.ReferencedObject = pInstitution.Values;
            // Without an address only the institution is referenced. Otherwise the address itself
            // becomes ReferencedRelatedObject1, where a person visit stores its workplace there,
            // and no specialization is set.
            if (!pInstitution.HasAddress)
                return;
            this._vo.ReferencedRelatedObject1 = pInstitution.Values.Address;
            new AddressBO(pInstitution.Values.Address).ensureLoaded();
            this._vo.District = pInstitution.Values.Address.GeoUnit;
            this.getReportStatus();
        }

        public PersonBO getPersonValues()
        {
            // Returns null unless the reference is a PersonVO and ReferencedRelatedObject1 is a
            // WorkplaceVO, so a person stored without a workplace yields null.
            return this._vo.ReferencedObject is PersonVO && this._vo.ReferencedRelatedObject1 is WorkplaceVO ? new PersonBO((PersonVO)this._vo.ReferencedObject, (WorkplaceVO)this._vo.ReferencedRelatedObject1) : null;
        }

        public UserBO getUserValues()
        {
            return this._vo.ReferencedObject is UserVO ? new UserBO((UserVO)this._vo.ReferencedObject) : null;
        }

        public InstitutionBO getInstitutionValues()
        {
            // The "as" cast yields null for a reference that is not an InstitutionVO, and the new
            // InstitutionBO is then built around null.
            return new InstitutionBO(this._vo.ReferencedObject as InstitutionVO);
        }

        public string getDistrictName()
        {
            if (!this.HasDistrict)
                return "";
            // An unloaded district is replaced by the GeoUnitSL list entry and stored back on the
            // VO, so later calls skip the lookup.
            if (!this._vo.District.IsLoaded)
                this._vo.District = GeoUnitSL.Instance.getDistrictById(this._vo.District.Id);
            return this._vo.District.GeoUnitName;
        }

        public string getSpecializationName()
        {
            if (!this.HasSpecialization)
                return "";
            // Works the same way as getDistrictName, with the specialization list.
            if (!this._vo.Specialization.IsLoaded)
                this._vo.Specialization = SpecializationSL.Instance.getItemById(this._vo.Specialization.Id);
            return this._vo.Specialization.SpecializationName;
        }

        public string getReferencedObjectPrintName()
        {
            if (this._vo.ReferencedObject == null)
                return "";
            // Only person and institution visits have a printable name here, and every other
            // reference yields an empty string.
            if (this.IsPersonVisit)
                return this.getPersonValues().Values.PrintName;
            return this.IsInstitutionVisit ? this.getInstitutionValues().Values.PrintName : "";
        }

        public bool save(UserVO pChangeUser, bool pChangeLog)
        {
            return this.save(false, pChangeUser, pChangeLog);
        }

        public bool save(bool pUpdatePlanAcitivity, UserVO pChangeUser, bool pChangeLog)
        {
            // The activity row is saved first. Target changes, the planned next activity, the
            // state and the report status follow, and only this first result is returned.
            bool flag = ActivityDO.Instance.save(this._vo, pChangeUser, pChangeLog);
            if (this._vo.Targets != null)
            {
                // Targets are handled whatever the main save returned: new ones are saved, and
                // existing ones flagged "D" are deleted.
                foreach (ActivityTargetVO target in this._vo.Targets)
                {
                    if (target.IsNew)
                        new ActivityTargetBO(target).Save(pChangeUser);
                    else if (target.Flag == "D")
                        new ActivityTargetBO(target).Delete(pChangeUser);
                }
                // Only targets flagged "A" stay in memory afterwards, so deleted targets and any
                // with another flag leave the list.
                this._vo.Targets = this._vo.Targets.FindAll(p => p.Flag == "A");
            }
            // The planned next activity is updated only when the caller asks for it and the main
            // save succeeded.
            if (pUpdatePlanAcitivity & flag)
                this.savePlanNextActivity(pChangeUser, pChangeLog);
            if (this._vo.State != null)
                new ActivityStateBO(this._vo.State).Save(pChangeUser);
            this.getReportStatus();
            return flag;
        }

        public bool savePlanNextActivity(UserVO pChangeUser, bool pChangeLog)
        {
            // Guid.Empty is passed when nothing is planned, which clears the link on the stored
            // activity.
            return ActivityDO.Instance.updatePlanActivity(this._vo, this._vo.PlanNextActivity == null ? Guid.Empty : this._vo.PlanNextActivity.Id, pChangeUser, pChangeLog);
        }

        public static bool SyncSave(ActivityVO pVO)
        {
            return ActivityDO.Instance.SyncSave(pVO);
        }

        public static bool SyncSave(DataRow pData)
        {
            return ActivityDO.Instance.SyncSave(pData);
        }

        public bool find(Guid pId)
        {
            // The current VO is discarded, including any unsaved edits, before a fresh VO with
            // this id is loaded.
            this._vo = new ActivityVO(pId);
            return this.find();
        }

        public bool find()
        {
            if (!ActivityDO.Instance.find(this._vo))
                return false;
            // Only after a successful load are the static lookups refreshed and the report status
            // read. A failed find returns false without them.
            this.setLinkedStaticObjects();
            this.getReportStatus();
            return true;
        }

        public bool delete(UserVO pChangeUser, bool pChangeLog)
        {
            return ActivityDO.Instance.delete(this._vo, pChangeUser, pChangeLog);
        }

        public void updatePlanNext(
          ScheduleDayBO pDay,
          ActivityVO.ActivityTimeRangeType pTimeRange,
          DateTime pStartTime,
          DateTime pEndTime,
          string pPlanNextNote)
        {
            // The note is stored even when pDay is null and the planned activity is removed.
            this._vo.PlanNextNote = pPlanNextNote;
            if (pDay == null)
            {
                this.removePlanNext();
            }
            else
            {
                if (this._vo.PlanNextActivity == null)
                    this._vo.PlanNextActivity = new ActivityVO(this.Values.Type);
                // The BO wraps the same VO instance held in PlanNextActivity, so every change
                // below lands on this activity's planned VO.
                ActivityBO activityBo = new ActivityBO(this._vo.PlanNextActivity);
                activityBo.setDay(pDay);
                activityBo.Values.ReferencedObject = this._vo.ReferencedObject;
                if (this._vo.Targets != null)
                {
                    activityBo.Values.Targets = new List<ActivityTargetVO>();
                    foreach (ActivityTargetVO target in this._vo.Targets)
                    {
                        // Each target is cloned and pointed at the planned activity, so the two
                        // activities do not share target objects.
                        ActivityTargetVO activityTargetVo = target.CloneTarget(target);
                        activityTargetVo.Activity = activityBo.Values;
                        activityBo.Values.Targets.Add(activityTargetVo);
                    }
                }
                activityBo.Values.ReferencedRelatedObject2 = this._vo.ReferencedRelatedObject2;
                activityBo.Values.Owner = this._vo.Owner;
                // The person and institution branches exclude each other, because the referenced
                // group cannot match both. Each branch sets the times and fills the reference,
                // district and report status through the matching overload.
                if (this.IsPersonVisit)
                    activityBo.updateActivityValues(this.getPersonValues(), pTimeRange, pStartTime, pEndTime);
                if (this.IsInstitutionVisit)
                    activityBo.updateActivityValues(this.getInstitutionValues(), pTimeRange, pStartTime, pEndTime);
                activityBo.Values.PlanNote = pPlanNextNote;
                // Without activity details the method returns here and PercentageDuration stays as
                // it was.
                if (this.Values.Type.ActivityDetail == null)
                    return;
                // The type's default share is used, or 100 when it is null. Example: a default of
                // 50 gives 50, and a null default gives 100.
                activityBo.Values.PercentageDuration = new Decimal?(this.Values.Type.ActivityDetail.DefaultPercentageDuration ?? 100M);
            }
        }

        public void updateContactReportStatus(UserVO pChangeUser, bool pChangeLog)
        {
            ActivityDO.Instance.updateContactReportStatus(this._vo, pChangeUser, pChangeLog);
        }

        public void removePlanNext() => this._vo.PlanNextActivity = null;

        /// <summary>
        /// Returns false when the activity was already completed, so callers can tell whether
        /// anything changed. The flag is set in memory only.
        /// </summary>
        public bool setCompleted()
        {
            if (this._vo.Completed)
                return false;
            this._vo.Completed = true;
            return true;
        }

        public bool setClosed(UserVO pChangeUser, bool pChangeLog)
        {
            // For each questionnaire result the activity owns, a completed result is closed and
            // the status set to Completed, and an incomplete one sets Unknown. The last result
            // decides: [completed, incomplete] ends as Unknown. With no results the status is left
            // as it was.
            foreach (StdQnrResultVO qnrResultVo in StdQnrResultBO.findAllForOwner(this.Values))
            {
                if (qnrResultVo.IsCompleted)
                {
                    new StdQnrResultBO(qnrResultVo).setClosed(pChangeUser, pChangeLog);
                    this._vo.ReportStatus = ActivityVO.ActivityReportStatus.Completed;
                }
                else
                    this._vo.ReportStatus = ActivityVO.ActivityReportStatus.Unknown;
            }
            bool flag = ActivityDO.Instance.close(this._vo, pChangeUser, pChangeLog);
            // getReportStatus returns the stored ReportStatus without asking ActivityDO when a
            // QuestionaireResult is already cached.
            if (flag)
                this.getReportStatus();
            return flag;
        }

        public StdQnrResultBO getFirstUncompletedQnrResult()
        {
            // Returns the first incomplete result in the order findAllForOwner supplies them, or
            // null when all are complete or none exist.
            foreach (StdQnrResultVO qnrResultVo in StdQnrResultBO.findAllForOwner(this.Values))
            {
                StdQnrResultBO stdQnrResultBo = new StdQnrResultBO(qnrResultVo);
                if (!stdQnrResultBo.Values.IsCompleted)
                    return stdQnrResultBo;
            }
            return null;
        }

        public static List<ActivityVO> findAllForReferencedObject(IValueObject pReferencedObject, List<UserVO> pAllowedUsers)
        {
            List<ActivityVO> pListVOs = ActivityDO.Instance.findForReferencedObject(pReferencedObject, pAllowedUsers);
            foreach (ActivityVO activityVo in pListVOs)
            {
                // Each activity's type and district are replaced by static-list entries, so the
                // callers get loaded lookups. A district with an empty id is left as it is.
                if (activityVo.Type != null)
                    activityVo.Type = DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.GetItemById(activityVo.Type.Id);
                if (activityVo.District != null && activityVo.District.Id != Guid.Empty)
                    activityVo.District = GeoUnitSL.Instance.getDistrictById(activityVo.District.Id);
            }
            return pListVOs;
        }

        public static List<PersonActivityVO> FindForInstitutionPersons(Guid institutionId)
        {
            List<PersonActivityVO> forInstitutionPersons = ActivityDO.Instance.FindForInstitutionPersons(institutionId);
            foreach (PersonActivityVO personActivityVo in forInstitutionPersons)
            {
                // Rows without an activity or a type are skipped through the null-conditional
                // check.
                if (personActivityVo.Activity?.Type != null)
                    personActivityVo.Activity.Type = DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.GetItemById(personActivityVo.Activity.Type.Id);
            }
            return forInstitutionPersons;
        }

        public ActivityVO.ActivityReportStatus getReportStatus()
        {
            StdQnrResultVO pResult = null;
            return this.getReportStatus(ref pResult);
        }

        public ActivityVO.ActivityReportStatus getReportStatus(ref StdQnrResultVO pResult)
        {
            // A cached result short-circuits the lookup, and the stored ReportStatus is returned
            // as it stands. Otherwise ActivityDO fills the status and the result, and the result
            // is cached. A null result is not cached, so the next call queries again.
            if (this._vo.QuestionaireResult != null)
            {
                pResult = this._vo.QuestionaireResult;
            }
            else
            {
                ActivityDO.Instance.getReportStatus(this._vo, ref pResult);
                this._vo.QuestionaireResult = pResult;
            }
            return this._vo.ReportStatus;
        }

        public string getTimeFormattedForDisplay()
        {
            string timeFormattedForDisplay = "";
            // Unset times print as "??". Example: a start of 08:30 with no end gives "08:30 : ??".
            string str1 = !this._vo.TimeStart.Equals(DateTime.MinValue) ? this._vo.TimeStart.ToString("HH:mm") : "??";
            string str2 = timeFormattedForDisplay + str1 + " : ";
            string str3 = !this._vo.TimeEnd.Equals(DateTime.MinValue) ? str2 + this._vo.TimeEnd.ToString("HH:mm") : str2 + "??";
            return str3;
        }

        public static List<ActivityVO.Counts> getCountsForRefObj(
          Guid pReferencedObjectId,
          Guid pOwnerId,
          DateTime pDateFrom,
          DateTime pDateTo)
        {
            return ActivityDO.Instance.getCountsForRefObjPeriodOwner(pReferencedObjectId, pOwnerId, pDateFrom, pDateTo);
        }

        public void setLinkedStaticObjects()
        {
            // Type is reloaded from the list when it is not loaded or lacks ActivityDetail.
            // District and specialization are reloaded only when present and unloaded.
            if (!this._vo.Type.IsLoaded || this._vo.Type.ActivityDetail == null)
                this._vo.Type = DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.GetItemById(this._vo.Type.Id);
            if (this.HasDistrict && !this._vo.District.IsLoaded)
                this._vo.District = GeoUnitSL.Instance.getDistrictById(this._vo.District.Id);
            if (!this.HasSpecialization || this._vo.Specialization.IsLoaded)
                return;
            this._vo.Specialization = SpecializationSL.Instance.getItemById(this._vo.Specialization.Id);
        }

        private void ensureTypeAssigned()
        {
            if (this._vo.Type != null)
                return;
            // The system's default activity type setting picks the list entry.
            this._vo.Type = DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.getDefaultActivityType(SystemInfoBO.GetDefaultActivityType());
        }

        public static ActivityVO.ActivityTimeRangeType mapTimeRangeKey(string pKey)
        {
            return ActivityDO.mapTimeRangeKey(pKey);
        }

        public Guid getDblVisSumQnrId(Guid pOwner, Guid pRefbe, DateTime pDate)
        {
            return ActivityDO.Instance.getDblVisSumQnrId(pOwner, pRefbe, pDate);
        }

        public StdQuestionaireVO getSTDQuestionaire()
        {
            return new StdQuestionaireBO(ActivityDO.Instance.getSTDQuestionaire(this.Values)).Values;
        }

        public static List<ActivityVO> getListForRefBe2InTimeRangeWithCR(
          UserVO user,
          DateTime dateFrom,
          DateTime dateTo,
          bool pWithCompletedCR)
        {
            return ActivityDO.Instance.getListForRefBe2InTimeRangeWithCR(user, dateFrom, dateTo, pWithCompletedCR);
        }

        public Color GetColorForGridSelector()
        {
            Color color = Color.Gray;
            // Future activities are Blue. Completed ones with a Completed report are Gold.
            // Otherwise a saved activity without report permission is Green and any activity with
            // permission is Red. A new one without permission stays Gray. ContactReportAllowed may
            // load the activity.
            if (this.IsInFuture)
                color = Color.Blue;
            else if (this.Values.Completed && this.Values.ReportStatus == ActivityVO.ActivityReportStatus.Completed)
                color = Color.Gold;
            else
            {
                bool contactReportAllowed = this.ContactReportAllowed;
                if (!this.Values.IsNew && !contactReportAllowed)
                    color = Color.Green;
                else if (contactReportAllowed)
                    color = Color.Red;
            }
            return color;
        }

        public bool ChangeState(MachineStateVO machineStateVO, UserVO userVO, bool isFinal)
        {
            // A missing state record is created and linked back to this activity before it is
            // filled.
            if (this.Values.State == null)
            {
                this.Values.State = new ActivityStateVO();
                this.Values.State.Activity = this.Values;
            }
            // The state type is looked up by the machine state's id, so both must share ids.
            this.Values.State.State = DramerexTypeSL<ActivityStateTypeVO>.Instance.GetItemById(machineStateVO.Id);
            this.Values.State.Date = DateTime.Now;
            bool flag = new ActivityStateBO(this.Values.State).Save(userVO);
            // Only a successful save of a final state marks an incomplete activity Completed. The
            // full save that follows, without a change log, also saves the state record again.
            if (flag && isFinal && !this.Values.Completed)
            {
                this.Values.Completed = true;
                this.save(userVO, false);
            }
            return flag;
        }

        public static async Task<DataSet> getAllStateActiviesForUser(
          UserVO userVO,
          welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigVO pConfig)
        {
            // ConfigureAwait(false) lets the continuation run without returning to the captured
            // context.
            return await ActivityDO.Instance.getAllStateActiviesForUser(userVO, pConfig).ConfigureAwait(false);
        }

        public static DataSet getActiveStateActiviesForUser(UserVO userVO)
        {
            return ActivityDO.Instance.getActiveStateActiviesForUser(userVO);
        }

        public Dictionary<string, object> BuildDictionaryForReplacements()
        {
            Dictionary<string, object> dictionary1 = new Dictionary<string, object>();
            // The owner is cast to UserVO and loaded with its org units before any names are read.
            UserBO userBo = new UserBO((UserVO)this.Values.Owner);
            userBo.ensureLoaded();
            userBo.loadOrgUnits();
            dictionary1.Add("[USER_NAME]", userBo.Values.DisplayName);
            dictionary1.Add("[BUSINESS_UNIT]", userBo.Values.Person?.OrgUnits_DisplayName ?? "");
            string parentOrgUnitDisplayName = "";
            if (userBo.Values.Person != null)
            {
                // Each org unit is mapped to its parent, units without a parent are skipped,
                // duplicates are removed and the rest joined with ", ". Example: units A and B
                // under parent P and C under Q give "P, Q".
                parentOrgUnitDisplayName = userBo.Values.Person.OrgUnits.Cast<BEOrgUnitVO>().Select(be => new { be, parent = OrgUnitBO.GetParentOrgUnit(be.OrgUnit) }).Where(a => a.parent != null).Select(a => a.parent.OrgUnitName).Distinct<string>().Aggregate<string, string>(string.Empty, (s, name) => s + (s != string.Empty ? ", " : "") + name);
            }
            dictionary1.Add("[PARENT_ORGUNIT]", parentOrgUnitDisplayName);
            // Target keys are added only for a saved reference. Person visits read the workplace
            // address and institution visits the institution address, and a user reference adds
            // the supervised-rep keys instead. Other references add none of them.
            if (this.HasReferencedObject)
            {
                if (this.IsPersonVisit)
                {
                    // Each getPersonValues call builds a new PersonBO around the VOs held in _vo.
                    this.getPersonValues().ensureLoaded(true, false, false);
                    dictionary1.Add("[TARGET_NAME]", getPersonValues().Values.PrintName);
                    dictionary1.Add("[TARGET_ADDRESS_PARISH]", this.getDistrictName());
                    dictionary1.Add("[TARGET_ADDRESS_PRINT]", this.Values.ReferencedRelatedObject1 != null ? ((WorkplaceVO)this.Values.ReferencedRelatedObject1).Address.PrintName : "");
                    dictionary1.Add("[TARGET_ADDRESS_STREET]", this.Values.ReferencedRelatedObject1 != null ? ((WorkplaceVO)this.Values.ReferencedRelatedObject1).Address.AddressLine1 : "");
                    dictionary1.Add("[TARGET_ADDRESS_CITY]", this.Values.ReferencedRelatedObject1 != null ? ((WorkplaceVO)this.Values.ReferencedRelatedObject1).Address.City : "");
                    dictionary1.Add("[TARGET_ADDRESS_ZIP]", this.Values.ReferencedRelatedObject1 != null ? ((WorkplaceVO)this.Values.ReferencedRelatedObject1).Address.Zip : "");
                    dictionary1.Add("[TARGET_ADDRESS_PHONE]", this.Values.ReferencedRelatedObject1 != null ? ((WorkplaceVO)this.Values.ReferencedRelatedObject1).Address.PhoneWork1 : "");
                    dictionary1.Add("[TARGET_ADDRESS_EMAIL]", this.Values.ReferencedRelatedObject1 != null ? ((WorkplaceVO)this.Values.ReferencedRelatedObject1).Address.EmailWork : "");
                }
                else if (this.IsInstitutionVisit)
                {
                    this.getInstitutionValues().ensureLoaded();
                    new AddressBO(this.getInstitutionValues().Values.Address).ensureLoaded();
                    dictionary1.Add("[TARGET_NAME]", getInstitutionValues().Values.PrintName);
                    dictionary1.Add("[TARGET_ADDRESS_PARISH]", this.getDistrictName());
                    dictionary1.Add("[TARGET_ADDRESS_PRINT]", this.getInstitutionValues().Values != null ? this.getInstitutionValues().Values.Address.PrintName : "");
                    dictionary1.Add("[TARGET_ADDRESS_STREET]", this.getInstitutionValues().Values != null ? this.getInstitutionValues().Values.Address.AddressLine1 : "");
                    dictionary1.Add("[TARGET_ADDRESS_CITY]", this.getInstitutionValues().Values != null ? this.getInstitutionValues().Values.Address.City : "");
                    dictionary1.Add("[TARGET_ADDRESS_ZIP]", this.getInstitutionValues().Values != null ? this.getInstitutionValues().Values.Address.Zip : "");
                    dictionary1.Add("[TARGET_ADDRESS_PHONE]", this.getInstitutionValues().Values != null ? this.getInstitutionValues().Values.Address.PhoneWork1 : "");
                    dictionary1.Add("[TARGET_ADDRESS_EMAIL]", this.getInstitutionValues().Values != null ? this.getInstitutionValues().Values.Address.EmailWork : "");
                }
                else if (this.Values.ReferencedObject.GetType().Equals(typeof(UserVO)))
                {
                    UserBO userBo1 = new UserBO(this.Values.ReferencedObject as UserVO);
                    userBo1.ensureLoaded(false, true);
                    dictionary1.Add("[SUPERVISED_REP]", userBo1.Values.DisplayName);
                    dictionary1.Add("[SUPERVISED_REP_AREA]", userBo1.Values.Person.OrgUnits_DisplayName);
                    string parentOrgUnits = userBo1.Values.Person.OrgUnits.Cast<BEOrgUnitVO>().Select(be => new { be, parent = OrgUnitBO.GetParentOrgUnit(be.OrgUnit) }).Where(a => a.parent != null).Select(a => a.parent.OrgUnitName).Distinct<string>().Aggregate<string, string>(string.Empty, (s, name) => s + (s != string.Empty ? ", " : "") + name);
                    dictionary1.Add("[SUPERVISED_REP_BU]", parentOrgUnits);
                }
            }
            // The note, plan note and date keys are added whatever the reference is.
            dictionary1.Add("[NOTE]", Values.Notes);
            dictionary1.Add("[PLAN_NOTE]", Values.PlanNote);
            dictionary1.Add("[PLAN_NEXT_NOTE]", Values.PlanNextNote);
            Dictionary<string, object> dictionary2 = dictionary1;
            string key1 = "[DATE]";
            DateTime dateFrom = this.Values.DateFrom;
            string longDateString1 = dateFrom.ToLongDateString();
            dictionary2.Add(key1, longDateString1);
            // At most three results are requested: the referenced object id, DateFrom, the owner
            // id and a limit of 3 are passed.
            List<StdQnrResultVO> pListVOs = StdQnrResultBO.FindPreviousQuestionaires(this.Values.ReferencedObject.Id, this.Values.DateFrom, this.Values.Owner.Id, 3).ToList<StdQnrResultVO>();
            // The suffix runs from 1 to 3, and missing results get empty strings, so all six note
            // and date keys exist. Example: two results fill LASTBUT1 and LASTBUT2 and leave
            // LASTBUT3 empty.
            for (int index = 1; index <= 3; ++index)
            {
                if (pListVOs.Count<StdQnrResultVO>() < index)
                {
                    dictionary1.Add("[ACTREP_NOTE_LASTBUT" + index.ToString() + "]", "");
                    dictionary1.Add("[ACTREP_DATE_LASTBUT" + index.ToString() + "]", "");
                }
                else
                {
                    dictionary1.Add("[ACTREP_NOTE_LASTBUT" + index.ToString() + "]", pListVOs[index - 1].NoteText);
                    // The BO is discarded, and the date is then read from the same Owner VO it was
                    // given.
                    new ActivityBO(pListVOs[index - 1].Owner).ensureLoaded();
                    Dictionary<string, object> dictionary3 = dictionary1;
                    string key2 = "[ACTREP_DATE_LASTBUT" + index.ToString() + "]";
                    dateFrom = pListVOs[index - 1].Owner.DateFrom;
                    string longDateString2 = dateFrom.Date.ToLongDateString();
                    dictionary3.Add(key2, longDateString2);
                    StdQuestionaireBO stdQuestionaireBo = new StdQuestionaireBO(pListVOs[index - 1].StdQuestionaire);
                    stdQuestionaireBo.ensureLoaded();
                    stdQuestionaireBo.Result = new StdQnrResultBO(pListVOs[index - 1]);
                    foreach (StdQuestionBO question in stdQuestionaireBo.Questions)
                    {
                        // Only questions with a TemplateKey add a key. The key must be unique
                        // within the questionnaire, since Dictionary.Add throws ArgumentException
                        // on a repeat.
                        if (!string.IsNullOrEmpty(question.Values.TemplateKey))
                            dictionary1.Add("[CR_DATA_" + question.Values.TemplateKey + "_" + index.ToString() + "]", question.Values.SelectedAnswer != null ? question.Values.SelectedAnswer.Text : "");
                    }
                }
            }
            // Targets are fetched only when the list is null, and the fetched list is kept on the
            // VO.
            if (this.Values.Targets == null)
                this.Values.Targets = ActivityTargetBO.GetTargetForActivity(this.Values);
            // Indices 0 to 100 give 101 slots, and slots past the target count get empty values.
            // Example: two targets fill TARGET0 and TARGET1, and TARGET2 to TARGET100 are empty.
            // Targets past index 100 are ignored.
            for (int index = 0; index <= 100; ++index)
            {
                if (index < this.Values.Targets.Count)
                {
                    ActivityTargetVO target = this.Values.Targets[index];
                    // A person target needs a first workplace with an address. A target matching
                    // neither branch adds no keys for its slot.
                    if (target.Person != null && !target.Person.IsNew && target.Person.Workplaces.Count > 0 && target.Person.Workplaces[0].Address != null)
                    {
                        dictionary1.Add(string.Format("[TARGET{0}_NAME]", index.ToString()), target.Person.DisplayName);
                        dictionary1.Add(string.Format("[TARGET{0}_ADDRESS]", index.ToString()), target.Person.Workplaces[0].Address.PrintName);
                    }
                    else if (target.Institution != null && !target.Institution.IsNew && target.Institution.Address != null)
                    {
                        dictionary1.Add(string.Format("[TARGET{0}_NAME]", index.ToString()), target.Institution.DisplayName);
                        dictionary1.Add(string.Format("[TARGET{0}_ADDRESS]", index.ToString()), target.Institution.Address.PrintName);
                    }
                }
                else
                {
                    dictionary1.Add(string.Format("[TARGET{0}_NAME]", index.ToString()), "");
                    dictionary1.Add(string.Format("[TARGET{0}_ADDRESS]", index.ToString()), "");
                }
            }
            // The referenced object's id is used as an institution id whatever the reference type.
            // Its persons are sorted by SortName and their PrintNames joined with ", ".
            string employees = new InstitutionBO(new InstitutionVO(this.Values.ReferencedObject.Id)).getPersonsList(true).OrderBy<PersonVO, string>(x => x.SortName).Select<PersonVO, string>(x => x.PrintName).Aggregate<string, string>(string.Empty, (s, name) => s + (s != string.Empty ? ", " : "") + name);
            dictionary1.Add("[EMPLOYEES]", employees);
            return dictionary1;
        }

        public void ResetReferencedObject()
        {
            // Only the reference and ReferencedRelatedObject1 are cleared. The user in
            // ReferencedRelatedObject2, the district and the specialization stay.
            this.Values.ReferencedObject = null;
            this.Values.ReferencedRelatedObject1 = null;
        }

        public void ResetTargets() => this.Values.Targets = null;

        public ActivityTargetVO CreateActivityTargetFromReferencedObject()
        {
            // Any reference other than a person or an institution returns null. The new target
            // points at this activity but is not added to Targets.
            if (!(this.Values.ReferencedObject is PersonVO) && !(this.Values.ReferencedObject is InstitutionVO))
                return null;
            ActivityTargetVO fromReferencedObject = new ActivityTargetVO();
            fromReferencedObject.Activity = this.Values;
            if (this.Values.ReferencedObject is InstitutionVO)
                fromReferencedObject.Institution = (InstitutionVO)this.Values.ReferencedObject;
            else if (this.Values.ReferencedObject is PersonVO)
                fromReferencedObject.Person = (PersonVO)this.Values.ReferencedObject;
            return fromReferencedObject;
        }
    }
}
