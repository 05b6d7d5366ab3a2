/*
 * Wraps one owner's schedule day and its activity list. It decides whether the day can be closed
 * and what should be done next, and it loads days and activities through ScheduleDayDO and
 * ActivityDO. The closing decision comes in three forms: a boolean (CanBeClosed, CanBeClosedExt),
 * a flag set (getCantCloseReasons) and one suggested action (getSuggestedNextAction). All three
 * are built on IsCompleted, IsVacation, HasUncompletedVisits and HasActivitiesInNonfinishedStates.
 * addActivity and removeActivity keep each activity's ScheduleDay back-reference and the day's
 * ActivitiesCount in step with the list. Reading IsCompleted can mark activities completed through
 * the activity service, so the closing checks have side effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;



using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;


using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values.CombinedVOs;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StateMachine;
using System.Threading.Tasks;

namespace TelsaVio.Core.Objects
{
    public class ScheduleDayBO : IBusinessObject
    {
        private static Dalnetix.ActivityCR.Service.Contract.IManageActivityService _activityService;
        /// <summary>
        /// Resolved from the service locator by name on first read, then kept in the static field
        /// and shared by every instance; IsCompleted is its only user in this class.
        /// </summary>
        private static Dalnetix.ActivityCR.Service.Contract.IManageActivityService ActivityService
        {
            get
            {
                if (_activityService == null)
                    _activityService = Dalnetix.Core.ServiceLocator.Locator.Get<Dalnetix.ActivityCR.Service.Contract.IManageActivityService>("ManageActivityService");
                return _activityService;
            }
        }

        /// <summary>
        /// Bit flags that getCantCloseReasons ORs together. Undefined (0) is the empty set, while
        /// None (2) is a real bit and can appear next to other reasons: a future vacation day with
        /// no other findings gives IsInFuture | None = 18.
        /// </summary>
        [Flags]
        public enum CantBeClosedReasons : int
        {
            Undefined = 0,
            None = 2,
            PrevDayNotClosed = 4,
            HasUncompletedActivity = 8,
            IsInFuture = 16,
            NotEnoughActivities = 32,
            AlreadyClosed = 64,
            FinishStates = 128,
            ContainsMultidayActivityOutOfScope = 256,
            CheckPreviousDays = 512,
        }

        /// <summary>
        /// The single outcome of getSuggestedNextAction, chosen by the first check that matches;
        /// stored as a byte.
        /// </summary>
        public enum SuggestedNextAction : byte
        {
            Undefined,
            None,
            CompleteVisitReview,
            CloseDay,
            AddActivity,
            FinishStates,
            ContainsMultidayActivityOutOfScope,
            InFuture,
            holiday,
        }

        /// <summary>
        /// Starts as an empty value object, so the parameterless constructor yields a usable
        /// instance; the other constructors, the Values setter and find(string) replace it.
        /// </summary>
        private ScheduleDayVO _vo = new ScheduleDayVO();

        public ScheduleDayBO()
        {
        }

        public ScheduleDayBO(ScheduleDayVO pVO)
        {
            _vo = pVO;
        }

        public ScheduleDayBO(DateTime pDate, UserVO pOwner)
        {
            _vo = new ScheduleDayVO(pDate, pOwner);
        }

        /// <summary>The context the day was opened in (the activity dialog hands its own on); kept with the day.</summary>
        public object ContextData { get; set; }

        /// <summary>
        /// Values and ValuesVO hand out the same object, typed for this class and for
        /// IBusinessObject, so changes through either are seen here.
        /// </summary>
        public ScheduleDayVO Values
        {
            get
            {
                return (_vo);
            }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get
            {
                return this._vo;
            }
        }

        /// <summary>
        /// IsCompleted is read first, so this can mark activities completed, and IsVacation is
        /// skipped when IsCompleted is true. IsFirstNonClosed then queries the data layer for the
        /// owner's first open day on every read.
        /// </summary>
        public bool CanBeClosed
        {
            get
            {
                if (IsCompleted || IsVacation)
                {
                    if (IsFirstNonClosed && !_vo.Closed)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same test as CanBeClosed, but the caller passes the first open day, so no query runs per
        /// day. Dates are compared by calendar day and owners by Id, whereas IsFirstNonClosed
        /// compares the full DateTime.
        /// </summary>
        public bool CanBeClosedExt(ScheduleDayVO firstOpenDay)
        {
            if (IsCompleted || IsVacation)
            {
                if ((firstOpenDay.Date.Date == this.Values.Date.Date) && (firstOpenDay.Owner.Id == this.Values.Owner.Id))
                {
                    if (!_vo.Closed)
                        return true;
                }
            }
            return false;
        }

        public bool IsNew
        {
            get
            {
                return _vo.IsNew;
            }
        }
        public bool IsLoaded
        {
            get
            {
                return _vo.IsLoaded;
            }
        }

        public ArrayList Activities
        {
            get
            {
                return _vo.Activities;
            }
        }

        /// <summary>
        /// An activity counts only when it is not completed and its ReportStatus is not
        /// NotCompleted, so activities already marked NotCompleted are ignored.
        /// </summary>
        public bool HasUncompletedActivities
        {
            get
            {
                foreach (ActivityVO activity in _vo.Activities)
                {
                    if (!activity.ReportStatus.Equals(ActivityVO.ActivityReportStatus.NotCompleted) && !activity.Completed)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Considers only activities that are not completed, are not marked NotCompleted and have a
        /// type that can carry a contact report. A match referencing a person is skipped when the
        /// person's out-of-office rule disallows the PersonOutOfWork action. Any other match,
        /// including one with no person, returns true at once.
        /// </summary>
        public bool HasUncompletedVisits(OouModuleSetting oouMs)
        {
            foreach (ActivityVO activity in _vo.Activities)
            {
                if (activity.ReportStatus != ActivityVO.ActivityReportStatus.NotCompleted && !activity.Completed && activity.Type.CanHaveContactReport)
                {
                    PersonVO person = activity.ReferencedObject as PersonVO;
                    if (person != null)
                    {
                        PersonBO personBO = new PersonBO() { Values = person };
                        if (!personBO.OouAllowsAction(oouMs, SectionType.Activity, ActionType.PersonOutOfWork))
                            continue;
                        return true; // Even in one contact report is uncompleted
                    }

                    return true; // Activities without person are counted as uncompleted
                }
            }
            return false;
        }

        /// <summary>
        /// True when the calendar list reports a non-working day or a vacation or holiday.
        /// getSuccessor skips such days, and the closing checks waive the activity requirement for
        /// them.
        /// </summary>
        public bool IsVacation
        {
            get
            {
                return (!StaticLists.CalendarSL.Instance.IsWorkingDay(_vo.Date) || StaticLists.CalendarSL.Instance.IsVacationOrHoliday(_vo.Date));
            }
        }

        /// <summary>
        /// Reading this has side effects. Each uncompleted activity that allows no contact report
        /// and is not in the future is marked completed, both through the activity service and in
        /// memory. The first activity that fails this test returns false, so activities earlier in
        /// the list may already have been updated. An empty day is never completed.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                if (_vo.Activities.Count < 1)
                    return false;
                foreach (ActivityVO activity in _vo.Activities)
                {
                    if (!activity.Completed)
                    {
                        ActivityBO activityBO = new ActivityBO(activity);
                        if (!activityBO.ContactReportAllowed && !activityBO.IsInFuture)
                        {
                            ActivityService.SetCompleted(activity.Id);
                            activity.Completed = true;
                        }
                        else
                            return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Compares calendar days only, so any time today counts as not in the future.
        /// </summary>
        public bool IsInFuture
        {
            get
            {
                return (_vo.Date.Date > DateTime.Today);
            }
        }

        /// <summary>
        /// Days before a fixed cutoff date are disabled: IsReadOnly, getCantCloseReasons and
        /// getSuggestedNextAction handle them like closed days.
        /// </summary>
        public bool IsDisabled
        {
            get
            {
                return (_vo.Date.Date < new DateTime(2004, 1, 1));
            }
        }

        public bool IsClosed
        {
            get
            {
                return (_vo.Closed);
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return IsClosed || IsDisabled;
            }
        }

        /// <summary>
        /// False when the owner has no open day. The Date match here is exact, including any time
        /// part.
        /// </summary>
        public bool IsFirstNonClosed
        {
            get
            {
                ScheduleDayVO firstOpen = findFirstOpenForUser(this.Values.Owner);
                if (firstOpen == null)
                    return false;
                if (firstOpen.Owner.Id.Equals(this.Values.Owner.Id))
                    return firstOpen.Date.Equals(this.Values.Date);
                return false;
            }
        }

        /// <summary>
        /// Goes through the overload below, so the same replace-by-Id rule applies to the blank
        /// activity.
        /// </summary>
        public void addActivity()
        {
            addActivity(new ActivityVO());
        }

        /// <summary>
        /// An activity with the same Id is removed first, so this path keeps at most one entry per
        /// Id. The break leaves the loop right after the removal, so the changed list is not
        /// enumerated further. The added activity gets a back-reference to this day and
        /// ActivitiesCount is refreshed.
        /// </summary>
        public void addActivity(ActivityVO pActivity)
        {
            foreach (ActivityVO activity in _vo.Activities)
            {
                if(activity.Id.Equals(pActivity.Id))
                {
                    removeActivity(activity);
                    break;
                }
            }
            _vo.Activities.Add(pActivity);
            pActivity.ScheduleDay = _vo;
            updateAcitivitesCount();
        }

        /// <summary>
        /// Matches by Id, not by reference, so a different object with the same Id removes the
        /// stored one, and the stored object loses its ScheduleDay link. Returns false when no Id
        /// matches.
        /// </summary>
        public bool removeActivity(ActivityVO pActivity)
        {
            foreach (ActivityVO activity in _vo.Activities)
            {
                if (activity.Id.Equals(pActivity.Id))
                {
                    activity.ScheduleDay = null;
                    _vo.Activities.Remove(activity);
                    updateAcitivitesCount();
                    return true;
                }
            }
            return false;
        }

        public bool deleteActivity(ActivityVO pActivity, UserVO pChangeUser, bool pChangeLog)
        {
            ActivityBO activiy = new ActivityBO(pActivity);
            // The && short-circuits, so the activity stays in the list when the delete fails; true
            // only when both steps succeed.
            return (activiy.delete(pChangeUser, pChangeLog) && removeActivity(pActivity));
        }

        /// <summary>
        /// Returns the activity with the given Id. Failing that, when the flag is set, it creates
        /// one dated on this day, owned by this day's owner, and attaches it. An empty Guid is
        /// swapped for a new one so the created activity gets its own Id; without the flag the
        /// result is null.
        /// </summary>
        public ActivityVO getActivity(Guid pId, bool pNewIfNotFound)
        {
            foreach (ActivityVO activity in _vo.Activities)
            {
                if (pId.Equals(activity.Id))
                {
                    return activity;
                }
            }
            if (pNewIfNotFound)
            {
                if (pId.Equals(Guid.Empty))
                    pId = Guid.NewGuid();
                ActivityVO notFound = new ActivityVO(pId);
                notFound.DateFrom = _vo.Date;
                notFound.DateTo = _vo.Date;
                notFound.Owner = _vo.Owner;
                addActivity(notFound);
                return notFound;
            }
            return null;
        }

        /// <summary>
        /// True when a double-visit summary with both referenced objects set names the given user
        /// as its second related object.
        /// </summary>
        public bool haveUserDVSummary(UserVO pUser)
        {
            foreach (ActivityVO activity in _vo.Activities)
            {
                if (activity.Type.IsDoubleVisitSummary && activity.ReferencedObject != null && activity.ReferencedRelatedObject2 != null)
                {
                    if (activity.ReferencedRelatedObject2.Id.Equals(pUser.Id))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Like haveUserDVSummary but for double visits with assessment, and ReferencedObject may
        /// be null here.
        /// </summary>
        public bool haveUserDVWithAssessment(UserVO pUser)
        {
            foreach (ActivityVO activity in _vo.Activities)
            {
                if (activity.Type.IsDoubleVisitWithAssessment && activity.ReferencedRelatedObject2 != null)
                {
                    if (activity.ReferencedRelatedObject2.Id.Equals(pUser.Id))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Discards the current value object and builds a new one from the id before the data layer
        /// fills it; returns the data layer's found result.
        /// </summary>
        public bool find(string pId)
        {
            _vo = new ScheduleDayVO(pId);
            return find();
        }

        public bool find()
        {
            return ScheduleDayDO.Instance.find(_vo);
        }

        public bool findForOwnerAndDate()
        {
            return ScheduleDayDO.Instance.findForOwnerAndDate(_vo);
        }

        public static List<ScheduleDayVO> findForOwnerAndPeriod(IValueObject pOwner, DateTime pDateFrom, DateTime pDateTo)
        {
            return ScheduleDayDO.Instance.findForOwnerAndPeriod(pOwner, pDateFrom, pDateTo);
        }

        /// <summary>
        /// The first table holds day rows joined with their activities, so a day repeats once per
        /// activity; a row with a null ID_0200 carries no activity. The second table holds
        /// questionnaires keyed by ID_0200.
        /// </summary>
        public static List<ScheduleDayVO> findForOwnerAndPeriodWithDetails(IValueObject pOwner, DateTime pDateFrom, DateTime pDateTo)
        {
            List<ScheduleDayVO> schedules = new List<ScheduleDayVO>();
            DataSet ds = ScheduleDayDO.Instance.findForOwnerAndPeriodWithDetails(pOwner, pDateFrom, pDateTo);
            Dictionary<Guid, UserVO> users = new Dictionary<Guid, UserVO>();

            // Without the ID_0200 column every row is read as a bare day.
            bool hasActivity = ds.Tables[0].Columns.Contains("ID_0200");
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                ScheduleDayVO sd = new ScheduleDayVO();
                ScheduleDayDO.Instance.populateVO(sd, row, false);

                bool has_a_id = hasActivity && !(row["ID_0200"] is DBNull);
                ScheduleDayVO schedule = null;
                // Scans built days from the end, so a day repeated on the next row is found on the
                // first step.
                for (int scheduleIdx = schedules.Count - 1; scheduleIdx >= 0; scheduleIdx--)
                {
                    ScheduleDayVO temp = schedules[scheduleIdx];
                    if (temp.ArtificialId.Equals(sd.ArtificialId))
                    {
                        schedule = temp;
                        break;
                    }
                }
                // A new day is appended, and any activity on this row is attached to sd further
                // down.
                if (schedule == null)
                    schedules.Add(sd);
                if (has_a_id)
                {
                    ActivityVO a = new ActivityVO();
                    ActivityDO.Instance.PopulateVOWithReferenced(a, row, true);

                    // A questionnaire activity collects every questionnaire row with its Id. The
                    // first becomes the selected one and the status moves to
                    // IsQuestionaireWithAvailable; with none the status becomes NotAvailable.
                    if (a.ReportStatus == ActivityVO.ActivityReportStatus.IsQuestionaire)
                    {
                        StdQnrResultVO qnrResult = new StdQnrResultVO();
                        foreach (DataRow auRow in ds.Tables[1].Rows)
                        {
                            if (((Guid)auRow["ID_0200"]).Equals(a.Id))
                            {
                                StdQuestionaireVO q = new StdQuestionaireVO();
                                new StdQuestionaireDO().populateVO(q, auRow, false);
                                qnrResult.AvailableQuestionaires.Add(q);
                            }
                        }

                        if (qnrResult.AvailableQuestionaires.Count > 0)
                        {
                            qnrResult.StdQuestionaire = (StdQuestionaireVO)qnrResult.AvailableQuestionaires[0];
                            a.ReportStatus = ActivityVO.ActivityReportStatus.IsQuestionaireWithAvailable;
                            a.QuestionaireResult = qnrResult;
                        }
                        else
                            a.ReportStatus = ActivityVO.ActivityReportStatus.NotAvailable;
                    }
                    new ActivityBO(a).ensureLoaded();

                    if (schedule == null)
                    {
                        a.ScheduleDay = sd;
                        sd.Activities.Add(a);
                    }
                    else
                    {
                        a.ScheduleDay = schedule;
                        schedule.Activities.Add(a);
                    }

                    // The first activity with a given owner Id loads that user and its org units
                    // and caches the instance. Later activities have their Owner swapped for the
                    // cached object, so each user is loaded once per call.
                    UserVO actUser = a.Owner as UserVO;
                    if (actUser != null)
                    {
                        UserVO foundedUser = null;
                        if (!users.TryGetValue(actUser.Id, out foundedUser))
                        {
                            UserBO u = new UserBO(actUser);
                            u.ensureLoaded(false);
                            u.loadOrgUnits();
                            users.Add(actUser.Id, actUser);
                        }
                        else
                        {
                            a.Owner = foundedUser;
                        }
                    }

                }
            }
            return schedules;
        }

        public ScheduleDayVO findFirstOpenForUser(UserVO pUser)
        {
            return ScheduleDayDO.Instance.findFirstOpenForUser(pUser);
        }

        public static DateTime findLastClosedForUser(UserVO pUser)
        {
            return ScheduleDayDO.Instance.findLastClosedForUser(pUser);
        }

        #region Activities
        /// <summary>
        /// ActivityDO fills the list; then each type is swapped for the static list's entry with
        /// the same Id, and MultiSelect types get their targets loaded.
        /// </summary>
        public void loadActivities()
        {
            ActivityDO.Instance.findForScheduleDay(_vo);
            foreach (ActivityVO activity in _vo.Activities)
            {
                activity.Type = StaticLists.ActivityTypeSL.Instance.GetItemById(activity.Type.Id);
                if (activity.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.MultiSelect)
                {
                    activity.Targets = ActivityTargetBO.GetTargetForActivity(activity);
                }
            }
        }

        /// <summary>
        /// Queries planner data for this day and owner only; an empty target Id is sent as null.
        /// ConfigureAwait(false) lets the continuation run off the caller's synchronization
        /// context.
        /// </summary>
        public async Task<DataSet> LoadActivitiesPlannerAsync(SearchConfigVO config, Guid selectedTargetId)
        {
            var owner = this._vo.Owner;
            var dateFrom = new DateTime?(_vo.Date);
            var dateTo = new DateTime?(_vo.Date);
            ActivityTypeVO type = null;
            var findActivitiesWhereTarget = false;
            var targetId = selectedTargetId == Guid.Empty ? null : new Guid?(selectedTargetId);
            List<UserVO> owners = null;

            var res = await ActivityDO.FindForScheduleDayPlannerAsync
            (config, owner, dateFrom, dateTo, type, findActivitiesWhereTarget, targetId, owners)
            .ConfigureAwait(continueOnCapturedContext: false);
            return res;
        }

        /// <summary>
        /// Unlike the instance overload, the target Id is always wrapped, so Guid.Empty is passed
        /// on as a value, not null.
        /// </summary>
        public static async Task<DataSet> LoadActivitiesPlannerAsync(SearchConfigVO config, UserVO owner, DateTime dateFrom, DateTime dateTo, Guid selectedTargetId, ActivityTypeVO type = null, bool findActivitiesWhereTarget = false)
        {
            List<UserVO> owners = null;
            var targetId = new Guid?(selectedTargetId);

            var res = await ActivityDO.FindForScheduleDayPlannerAsync
            (config, owner, dateFrom, dateTo, type, findActivitiesWhereTarget, targetId, owners)
            .ConfigureAwait(continueOnCapturedContext: false);
            return res;

        }

        /// <summary>
        /// Queries several owners at once: the single owner is null and the list is passed instead.
        /// </summary>
        public static async Task<DataSet> LoadActivitiesPlannerAsync(SearchConfigVO config, List<UserVO> owners, DateTime dateFrom, DateTime dateTo, Guid selectedTargetId)
        {
            UserVO owner = null;
            ActivityTypeVO type = null;
            var findActivitiesWhereTarget = false;
            var targetId = new Guid?(selectedTargetId);

            var res = await ActivityDO.FindForScheduleDayPlannerAsync
            (config, owner, dateFrom, dateTo, type, findActivitiesWhereTarget, targetId, owners)
            .ConfigureAwait(continueOnCapturedContext: false);
            return res;
        }
        #endregion

        #region Planner methods

        /// <summary>
        /// Collects every applicable reason instead of stopping at the first. An open past working
        /// day with no activities and no other findings yields NotEnoughActivities (32). The same
        /// day as a holiday yields None (2), because vacation waives the activity count. None is
        /// also set when nothing else was found.
        /// </summary>
        public CantBeClosedReasons getCantCloseReasons(SystemInfoVO pSystemInfo, OouModuleSetting oouMs, StateMachineBO fsm)
        {
            CantBeClosedReasons result = CantBeClosedReasons.Undefined;

            if (_vo.Closed || IsDisabled)
            {
                result |= CantBeClosedReasons.AlreadyClosed;
            }
            if (IsInFuture)
            {
                result |= CantBeClosedReasons.IsInFuture;
            }
            if (IsVacation)
            {
                result |= CantBeClosedReasons.None;
            }
            else
            {
                // Reads the stored ActivitiesCount, which addActivity and removeActivity keep
                // equal to the list size.
                if (_vo.ActivitiesCount == 0)
                {
                    result |= CantBeClosedReasons.NotEnoughActivities;
                }
            }

            // The contact-report check runs only when the system setting turns it on.
            if (pSystemInfo.Planner_Check_CR_Complete && HasUncompletedVisits(oouMs))
            {
                result |= CantBeClosedReasons.HasUncompletedActivity;
            }
            if (HasActivitiesInNonfinishedStates(fsm))
            {
                result |= CantBeClosedReasons.FinishStates;
            }
            // An activity whose DateTo is later than this day's Date, compared as full DateTime
            // values, reaches past the day.
            if (this._vo.Activities.Cast<ActivityVO>().Any(x => x.DateTo > this.Values.Date))
            {
                result |= CantBeClosedReasons.ContainsMultidayActivityOutOfScope;
            }
            if (result.Equals(CantBeClosedReasons.Undefined))
            {
                result |= CantBeClosedReasons.None;
            }

            return result;
        }

        public ArrayList getActivitiesByType(ActivityTypeVO pType)
        {
            ArrayList result = new ArrayList();
            foreach (ActivityVO a in _vo.Activities)
            {
                if (a.Type.Equals(pType))
                    result.Add(a);
            }
            return result;
        }

        public ArrayList getActivitiesByGroupType(ActivityTypeVO.ActivityGroupType pGroupType)
        {
            ArrayList result = new ArrayList();
            foreach (ActivityVO a in _vo.Activities)
            {
                if (a.Type.ActivityGroup.Equals(pGroupType))
                    result.Add(a);
            }
            return result;
        }

        /// <summary>
        /// Distinct types by Equals, with unloaded types replaced by the static list's instance
        /// before the check, sorted with TypeSortComparer.
        /// </summary>
        public ArrayList getActivityTypesInDay()
        {
            ArrayList result = new ArrayList();
            foreach (ActivityVO a in _vo.Activities)
            {
                if (!a.Type.IsLoaded)
                {
                    a.Type = StaticLists.ActivityTypeSL.Instance.GetItemById(a.Type.Id);
                }
                if (!result.Contains(a.Type))
                    result.Add(a.Type);
            }
            result.Sort(new TypeVO.TypeSortComparer());
            return result;
        }
        /// <summary>
        /// Closes every activity through ActivityBO, then marks the day closed with the current
        /// local time. The day's flags are only set on the value object; this method saves nothing
        /// for the day itself and always returns true.
        /// </summary>
        public bool setClosed(UserVO pChangeUser, bool pChangeLog, ScheduleDayVO firstOpenDay)
        {
            foreach (ActivityVO activity in _vo.Activities)
            {
                ActivityBO activityBO = new ActivityBO(activity);
                activityBO.setClosed(pChangeUser, pChangeLog);
            }
            this.Values.Closed = true;
            this.Values.ClosedDate = DateTime.Now;
            return true;
        }

        /// <summary>
        /// Steps forward one day at a time past every day IsVacation reports; with Saturday and
        /// Sunday marked non-working, a Friday yields the Monday. The returned object is new and
        /// not loaded.
        /// </summary>
        public ScheduleDayBO getSuccessor()
        {
            DateTime nextDate = _vo.Date.Add(new System.TimeSpan(1, 0, 0, 0));
            ScheduleDayBO sd = new ScheduleDayBO(nextDate, _vo.Owner);
            while (sd.IsVacation)
            {
                nextDate = nextDate.Add(new System.TimeSpan(1, 0, 0, 0));
                sd = new ScheduleDayBO(nextDate, _vo.Owner);
            }
            return sd;
        }
        #endregion
        #region Stats

        /// <summary>
        /// Counts completed activities of the given type; ReportStatus is not consulted.
        /// </summary>
        public int getCountOfActivitiesWithContactReport(ActivityTypeVO pType)
        {
            int result = 0;
            foreach (ActivityVO a in _vo.Activities)
            {
                if (a.Type.Equals(pType))
                    if (a.Completed)
                        result++;
            }
            return result;
        }


        #endregion

        public static DateTime[] getHolidayAndVacationDates(DateTime pDateFrom, DateTime pDateTo)
        {
            return ScheduleDayDO.Instance.getHolidayAndVacationDates(pDateFrom, pDateTo);
        }

        /// <summary>
        /// Passes DateTime.MinValue for both bounds to the data layer.
        /// </summary>
        public static DateTime[] getHolidayAndVacationDates()
        {
            return getHolidayAndVacationDates(DateTime.MinValue, DateTime.MinValue);
        }
        public List<ActivityAndAddressVO> getVisitsWithAddress(bool pOnlyClosedAndCompleted)
        {
            return ScheduleDayDO.Instance.getVisitsWithAddress(pOnlyClosedAndCompleted, this.Values);
        }

        /// <summary>
        /// Checks run in priority order and the first match wins: closed or disabled, future, open
        /// contact reports (when enabled), unfinished states, no activities on a working day,
        /// activities past closingDay, then closing. A past working day with one completed visit,
        /// no state-machine activities and the contact-report check on returns CloseDay.
        /// </summary>
        public SuggestedNextAction getSuggestedNextAction(SystemInfoVO pSystemInfo, OouModuleSetting oouMs, StateMachineBO fsm, ScheduleDayVO closingDay)
        {
            if (_vo.Closed || IsDisabled)
            {
                return SuggestedNextAction.None;
            }
            if (IsInFuture)
            {
                return SuggestedNextAction.InFuture;
            }
            if (pSystemInfo.Planner_Check_CR_Complete && HasUncompletedVisits(oouMs))
            {
                return SuggestedNextAction.CompleteVisitReview;
            }
            if (HasActivitiesInNonfinishedStates(fsm))
            {
                return SuggestedNextAction.FinishStates;
            }
            if (_vo.ActivitiesCount == 0 && !IsVacation)
            {
                return SuggestedNextAction.AddActivity;
            }
            // Compares against closingDay rather than this day, so the caller sets the last date
            // activities may reach.
            if (this._vo.Activities.Cast<ActivityVO>().Any(x => x.DateTo > closingDay.Date))
            {
                return SuggestedNextAction.ContainsMultidayActivityOutOfScope;
            }
            // IsCompleted is read only when the check is on and the day is a working day, and it
            // may mark activities completed; if it reports false, AddActivity is returned.
            if (!pSystemInfo.Planner_Check_CR_Complete || IsVacation || IsCompleted)
            {
                return SuggestedNextAction.CloseDay;
            }
            return SuggestedNextAction.AddActivity;
        }

        /// <summary>
        /// Keeps ActivitiesCount equal to the list size after each add or remove.
        /// </summary>
        private void updateAcitivitesCount()
        {
            _vo.ActivitiesCount = _vo.Activities.Count;

        }

        /// <summary>
        /// For each state-machine activity, a missing state is loaded and kept on the activity. The
        /// fsm then returns the roles for that state, the activity owner and its data owner. If
        /// roles come back and none allows FinishActivity, the activity is unfinished and the
        /// method returns true. Activities with no state or null rights are passed over.
        /// </summary>
        public bool HasActivitiesInNonfinishedStates(StateMachineBO fsm)
        {
            foreach (ActivityVO activity in _vo.Activities)
            {
                if (activity.Type.IsUsedInStateMachine)
                {
                    if (activity.State == null)
                    {
                        activity.State = ActivityStateBO.GetStateForActivity(activity);
                    }
                    if (activity.State != null)
                    {
                        List<RoleVO> rights = fsm.GetRightsForSectionAndState(SectionType.Activity, activity.State.State, activity.Owner as UserVO, fsm.DataOwnerUser.Values);
                        if (rights != null)
                        {
                            if (!rights.Any(p => p.Definition.ActionType == ActionType.FinishActivity))
                                return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
