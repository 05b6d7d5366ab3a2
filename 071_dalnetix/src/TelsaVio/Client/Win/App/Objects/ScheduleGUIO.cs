/*
 * Loads one owner's schedule days into a date-keyed cache and shows their activities as
 * appointments in one UltraCalendarInfo; each appointment's Tag points back to its ActivityVO.
 * GetScheduleDay and GetScheduleDayInRange fill the cache through putDay, which rebuilds that
 * date's appointments. Edits go through saveActivity and updateActivity, which update the cached
 * day and the appointment before the views are told through the events. Dialogs go through
 * showDialog, which matches the shell's completion event by token. Changes of the calendar's
 * active day drive the selected day and the day-changed event, and most editing entry points
 * return early on a read-only planner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using dalnetix.Core.Values.Tracking;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolTip;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Values.CombinedVOs;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using Day = Infragistics.Win.UltraWinSchedule.Day;

namespace TelsaVio.Client.Win.App.Objects
{
    /// <summary>
    /// The client side of one user's planner: it keeps the loaded schedule days, shows their
    /// activities as appointments of one UltraCalendarInfo shared by all planner views, tracks the
    /// selected day and activities, saves, moves and deletes activities and tells the views about
    /// every change through its events.
    /// </summary>
    public class ScheduleGUIO : IScheduleGUIO
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<ScheduleGUIO>();

        private readonly UserVO _owner;
        /// <summary>
        /// Days are keyed by date without time. An entry stays until ReloadScheduleDay or
        /// ReloadScheduleDaysInDateRange removes it, so later calls return the same ScheduleDayBO.
        /// </summary>
        private readonly Dictionary<DateTime, ScheduleDayBO> _days = new Dictionary<DateTime, ScheduleDayBO>();
        /// <summary>
        /// ReloadActivityURs replaces this list as a whole, and saveAsUpdateRequest adds to it.
        /// shownVersion and applyAppearance read it when appointments are drawn.
        /// </summary>
        private List<ActivityUpdateRequestBO> _activityURs = new List<ActivityUpdateRequestBO>();
        /// <summary>
        /// This is the activity that the dialogs and the contact report act on. It is cleared when
        /// the active day moves to another date and when the activity is deleted.
        /// </summary>
        private ActivityVO _activeActivity;
        /// <summary>
        /// A reentry guard for CalendarInfo_AfterActiveDayChanged. A change of the active day made
        /// while that handler and its subscribers run does not start the handler again.
        /// </summary>
        private bool _changingActiveDay;

        #region Nested types

        public class DayChangedEventArgs : EventArgs
        {
            public DayChangedEventArgs(ScheduleDayBO pScheduleDay) { ScheduleDay = pScheduleDay; }
            public ScheduleDayBO ScheduleDay { get; }
        }

        public class DayClosedEventArgs : EventArgs
        {
            public DayClosedEventArgs(ScheduleDayBO pScheduleDay) { ScheduleDay = pScheduleDay; }
            public ScheduleDayBO ScheduleDay { get; }
        }

        public class ActivityChangedEventArgs : EventArgs
        {
            public ActivityChangedEventArgs(ActivityVO pActivity) { Activity = pActivity; }
            public ActivityVO Activity { get; }
        }

        public class SelectedActivitiesChangedEventArgs : EventArgs
        {
            public SelectedActivitiesChangedEventArgs(object pSource, List<ActivityVO> pActivities, bool pForceCallBack)
            {
                Source = pSource;
                Activities = pActivities;
                ForceCallBack = pForceCallBack;
            }

            /// <summary>The view the selection was made in.</summary>
            public object Source { get; }
            public List<ActivityVO> Activities { get; }
            /// <summary>True when the other views must take over the selection as well.</summary>
            public bool ForceCallBack { get; }
        }

        public class ScheduleDaysReloadedEventArgs : EventArgs
        {
            public ScheduleDaysReloadedEventArgs(List<ScheduleDayBO> pScheduleDays) { ScheduleDays = pScheduleDays; }
            public List<ScheduleDayBO> ScheduleDays { get; }
        }

        /// <summary>Inclusive range of dates.</summary>
        public class DateRange
        {
            public DateRange(DateTime pDateFrom, DateTime pDateTo)
            {
                DateFrom = pDateFrom;
                DateTo = pDateTo;
            }

            public DateTime DateFrom { get; }
            public DateTime DateTo { get; }
            /// <summary>
            /// The comparison includes the time of day, while ReloadScheduleDaysInDateRange filters
            /// on dates only. For example, from 09:00 to 08:00 on the same date counts as empty.
            /// </summary>
            public bool IsEmpty => DateFrom > DateTo;
        }

        /// <summary>One planned double visit: the representative and the region to visit with.</summary>
        public class PlanEventMultiDoubleVisitData
        {
            public PlanEventMultiDoubleVisitData(string pRepName, Guid pRepId, string pRegionName, Guid pRegionId)
            {
                RepName = pRepName;
                RepId = pRepId;
                RegionName = pRegionName;
                RegionId = pRegionId;
            }

            public string RepName { get; }
            public Guid RepId { get; }
            public string RegionName { get; }
            public Guid RegionId { get; }
        }

        #endregion

        #region Events

        public event EventHandler<ActivityChangedEventArgs> OnActivityChangedMessageHandler;
        public event EventHandler<DayChangedEventArgs> OnDayChangedMessageHandler;
        public event EventHandler<DayClosedEventArgs> OnDayClosedMessageHandler;
        public event EventHandler<ScheduleDaysReloadedEventArgs> OnScheduleDaysReloadedEvent;
        public event EventHandler<SelectedActivitiesChangedEventArgs> OnSelectedActivitiesChangedHandler;
        public event EventHandler AfterSelectedAppointmentChangedHandler;
        public event EventHandler OnScheduleDaysVacationClosedEvent;

        #endregion

        /// <summary>
        /// Builds the planner of pOwner. With pStartOnFirstOpenDay the first open day is selected
        /// (the session's own planner), otherwise today.
        /// </summary>
        public ScheduleGUIO(UserVO pOwner, bool pStartOnFirstOpenDay)
        {
            // A null owner is rejected here, because every query and every new day built below
            // uses it.
            _owner = pOwner ?? throw new ArgumentNullException(nameof(pOwner));
            CalendarInfo = new UltraCalendarInfo();
            CalendarLook = new UltraCalendarLook();
            // The handler is attached before SelectedDate is first set. The first active day is
            // therefore handled like any later one: its schedule day is loaded and its
            // appointments are put in the calendar.
            CalendarInfo.AfterActiveDayChanged += CalendarInfo_AfterActiveDayChanged;

            DateTime start = DateTime.Today;
            if (pStartOnFirstOpenDay)
            {
                // If the first open day cannot be read, the error is logged and the planner starts
                // on today instead of failing to build.
                try
                {
                    ScheduleDayBO firstOpen = GetFirstOpen();
                    if (firstOpen != null)
                        start = firstOpen.Values.Date;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "First open day of {Owner} could not be read", _owner.Id);
                }
            }
            SelectedDate = start;
        }

        #region Properties

        public UltraCalendarInfo CalendarInfo { get; }
        public UltraCalendarLook CalendarLook { get; }

        /// <summary>The user whose planner this is.</summary>
        public UserVO CalOwner => _owner;

        /// <summary>A read-only planner refuses every change (another user's planner).</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>Changes to activities are saved as update requests for the owner.</summary>
        public bool CreateActivityUpdateRequests { get; set; }

        /// <summary>The next saved activity change becomes an update request, then this resets.</summary>
        public bool CreateActivityUpdateRequestOnce { get; set; }

        public ActivityVO ActiveActivity => _activeActivity;

        /// <summary>The loaded activity update requests of the owner (see ReloadActivityURs).</summary>
        public List<ActivityUpdateRequestBO> ActivityURs => _activityURs;

        /// <summary>Appointments show the activities as their open update requests would change them.</summary>
        public bool DisplayURsChanges { get; set; }

        public List<ActivityVO> SelectedActivities { get; } = new List<ActivityVO>();

        public DateTime SelectedDate
        {
            // Without an active day, today is reported.
            get => CalendarInfo.ActiveDay?.Date ?? DateTime.Today;
            set
            {
                // Only the date part is compared. Setting the same day again, at any time of day,
                // does not reassign ActiveDay or fire the day-change handler.
                if (CalendarInfo.ActiveDay != null && CalendarInfo.ActiveDay.Date == value.Date)
                    return;
                // The calendar supplies the Day object for the date, and the true argument lets it
                // create that Day when it has none yet.
                CalendarInfo.ActiveDay = CalendarInfo.GetDay(value.Date, true);
            }
        }

        public ScheduleDayBO SelectedScheduleDay => GetScheduleDay(SelectedDate);

        public Month SelectedMonth => CalendarInfo.GetMonth(SelectedDate.Month, SelectedDate.Year);

        #endregion

        #region Schedule days

        /// <summary>The day of the owner at pDate, loaded with its activities on first use.</summary>
        public ScheduleDayBO GetScheduleDay(DateTime pDate)
        {
            // The time is stripped, so a date at 14:30 and the same date at midnight reach the
            // same cache entry.
            DateTime date = pDate.Date;
            if (_days.TryGetValue(date, out ScheduleDayBO day))
                return day;

            // A day not in the cache is read for the owner and date, and its activities are loaded
            // before putDay. putDay builds the appointments from those activities.
            day = new ScheduleDayBO(date, _owner);
            day.findForOwnerAndDate();
            day.loadActivities();
            putDay(day);
            return day;
        }

        /// <summary>All days of the owner from pFrom to pTo, read again from the data.</summary>
        public List<ScheduleDayBO> GetScheduleDayInRange(DateTime pFrom, DateTime pTo)
        {
            var result = new List<ScheduleDayBO>();
            // A reversed range returns an empty list without any query.
            if (pFrom.Date > pTo.Date)
                return result;

            // The period query is keyed by date. Two records for the same date would make
            // ToDictionary throw.
            var found = ScheduleDayBO.findForOwnerAndPeriodWithDetails(_owner, pFrom.Date, pTo.Date)
                .ToDictionary(vo => vo.Date.Date);
            for (DateTime date = pFrom.Date; date <= pTo.Date; date = date.AddDays(1))
            {
                // A date the period query did not return has no record yet: an empty day of the
                // owner, unless it is loaded already.
                ScheduleDayBO day;
                // A record from the query replaces any cached day for that date. Example: for the
                // 1st to the 3rd with records only for the 1st and the 3rd, the 2nd stays as
                // cached, or becomes a new empty day of the owner when it is not cached.
                if (found.TryGetValue(date, out ScheduleDayVO vo))
                    day = new ScheduleDayBO(vo);
                else if (!_days.TryGetValue(date, out day))
                    day = new ScheduleDayBO(date, _owner);
                // Every date of the range goes through putDay, so the cache entry and the
                // appointments of each date are replaced.
                putDay(day);
                result.Add(day);
            }
            return result;
        }

        public ScheduleDayBO GetFirstOpen()
        {
            // If no open day is on record, the code takes the day after the last closed one; for
            // example, a last closed 10th gives the 11th. GetScheduleDay never returns null in
            // this path.
            ScheduleDayVO firstOpen = new ScheduleDayBO().findFirstOpenForUser(_owner);
            if (firstOpen != null)
                return GetScheduleDay(firstOpen.Date);

            // No open day on record: the day after the last closed one is the first open day.
            return GetScheduleDay(GetLastClosed().AddDays(1));
        }

        public DateTime GetLastClosed() => ScheduleDayBO.findLastClosedForUser(_owner);

        public bool IsDayClosed(DateTime pDate) => GetScheduleDay(pDate).IsClosed;

        public ScheduleDayBO ReloadScheduleDay(DateTime pDate)
        {
            // Dropping the cache entry makes GetScheduleDay query again. putDay then replaces that
            // date's appointments.
            _days.Remove(pDate.Date);
            ScheduleDayBO day = GetScheduleDay(pDate);
            return day;
        }

        /// <summary>
        /// Reads again every day of the range and tells the views; the reloaded days come back.
        /// </summary>
        public List<ScheduleDayBO> ReloadScheduleDaysInDateRange(DateRange pRange)
        {
            if (pRange == null || pRange.IsEmpty)
                return new List<ScheduleDayBO>();

            // Keys are copied with ToList before removal, because removing from a dictionary while
            // enumerating it throws. Only dates inside the range, compared without time, are
            // dropped.
            foreach (DateTime date in _days.Keys.Where(d => d >= pRange.DateFrom.Date && d <= pRange.DateTo.Date).ToList())
                _days.Remove(date);

            List<ScheduleDayBO> days = GetScheduleDayInRange(pRange.DateFrom, pRange.DateTo);
            // Update requests are reread only when this planner files changes as requests. The
            // event carries the same list that is returned.
            if (CreateActivityUpdateRequests)
                ReloadActivityURs(pRange.DateFrom, pRange.DateTo);
            OnScheduleDaysReloadedEvent?.Invoke(this, new ScheduleDaysReloadedEventArgs(days));
            return days;
        }

        /// <summary>Loads the open activity update requests of the owner made in the range.</summary>
        public void ReloadActivityURs(DateTime pDateFrom, DateTime pDateTo)
        {
            // A null answer becomes an empty list, so shownVersion, applyAppearance and
            // saveAsUpdateRequest need no null check.
            _activityURs = UpdateRequestBO.ListActivityURSByOwnerDates(_owner, pDateFrom, pDateTo) ?? new List<ActivityUpdateRequestBO>();
        }

        public ScheduleDayBO.CantBeClosedReasons getCantCloseReasons(SystemInfoVO pSystemInfo, OouModuleSetting pOouMs, StateMachineBO pFsm, ScheduleDayBO pDay)
            => pDay.getCantCloseReasons(pSystemInfo, pOouMs, pFsm);

        public ScheduleDayBO.SuggestedNextAction getSuggestedNextAction(SystemInfoVO pSystemInfo, OouModuleSetting pOouMs, StateMachineBO pFsm, ScheduleDayBO pDay)
        {
            // A read-only planner never suggests a next action.
            if (IsReadOnly)
                return ScheduleDayBO.SuggestedNextAction.None;
            // The first open day is looked up again on each call and passed as its values, or
            // null.
            return pDay.getSuggestedNextAction(pSystemInfo, pOouMs, pFsm, GetFirstOpen()?.Values);
        }

        /// <summary>
        /// Checks closing of pDay on the server. Warnings pass when pAcceptWarnings is set; the
        /// messages come back in pMessage either way.
        /// </summary>
        public static bool VerifyScheduleDay(ScheduleDayBO pDay, bool pAcceptWarnings, ref string pMessage)
        {
            ICalendarService calendarService = Dalnetix.Core.ServiceLocator.Locator.Get<ICalendarService>("CalendarService");
            // The owner is the day's owner when that is a UserVO. Otherwise it is the session's
            // data owner user.
            UserVO owner = pDay.Values.Owner as UserVO ?? AppSession.Instance.DataOwnerUser.Values;
            OperationResultDto result = calendarService.ValidateDay(pDay.Values.Date, owner.Id);

            // pMessage holds the day's short date, a colon, then each server message on its own
            // line. It is also set when the result is a warning or a success with messages.
            pMessage = result.ErrorMessages != null && result.ErrorMessages.Count > 0
                ? pDay.Values.Date.ToShortDateString() + ":" + Environment.NewLine + string.Join(Environment.NewLine, result.ErrorMessages)
                : string.Empty;

            // Fail returns false and Warning returns pAcceptWarnings. Any other result returns
            // true.
            if (result.Result == OperationResultDto.OpResult.Fail)
                return false;
            if (result.Result == OperationResultDto.OpResult.Warning)
                return pAcceptWarnings;
            return true;
        }

        /// <summary>
        /// Asks for confirmation with the close day dialog and closes every open day up to pDay.
        /// </summary>
        public void CloseDay(ScheduleDayBO pDay)
        {
            // Read-only planners, null days and days already closed are skipped without a dialog.
            if (IsReadOnly || pDay == null || pDay.IsClosed)
                return;

            // Only an OK answer continues; values returned by the dialog are not used.
            DialogResult result = showDialog(GuiRequestor.FormTypes.CloseDayFRM, out _, pDay);
            if (result != DialogResult.OK)
                return;

            ICalendarService calendarService = Dalnetix.Core.ServiceLocator.Locator.Get<ICalendarService>("CalendarService");
            // The first open day is computed before closing, because closing moves the last closed
            // day. Example: last closed the 3rd and pDay the 6th gives a reload from the 4th to
            // the 6th.
            DateTime firstOpen = GetLastClosed().AddDays(1);
            calendarService.CloseDay(pDay.Values.Date, null);

            // The reload starts at the earlier of the former first open day and pDay, so days in
            // between are reread as well.
            ReloadScheduleDaysInDateRange(new DateRange(firstOpen < pDay.Values.Date ? firstOpen : pDay.Values.Date, pDay.Values.Date));
            // The event carries the day from the freshly reloaded cache, not the pDay object
            // passed in.
            OnDayClosedMessageHandler?.Invoke(this, new DayClosedEventArgs(GetScheduleDay(pDay.Values.Date)));
        }

        #endregion

        #region Navigation

        public void moveToNextDay(ScheduleDayBO pDay)
        {
            ScheduleDayBO next = pDay.getSuccessor();
            // Without a successor, the calendar day after pDay is selected.
            SelectedDate = next != null ? next.Values.Date : pDay.Values.Date.AddDays(1);
        }

        /// <summary>Moves to the working day before pDay (a week back at most).</summary>
        public void moveToPreviusDay(ScheduleDayBO pDay)
        {
            DateTime date = pDay.Values.Date.AddDays(-1);
            // The loop steps back at most seven more days. If none of them is a working day, the
            // result is eight days before pDay. Example: Monday with a non-working weekend goes
            // Sunday, Saturday, then stops on Friday.
            for (int i = 0; i < 7 && !isWorkingDay(date); i++)
                date = date.AddDays(-1);
            SelectedDate = date;
        }

        public void moveToFirstOpenDay()
        {
            ScheduleDayBO firstOpen = GetFirstOpen();
            if (firstOpen != null)
                SelectedDate = firstOpen.Values.Date;
        }

        private bool isWorkingDay(DateTime pDate)
        {
            // The day of week is mapped to the calendar's DaysOfWeek by its number. A day marked
            // not working in the calendar is never a working day.
            if (!CalendarInfo.DaysOfWeek[(DayOfWeekEnum)(int)pDate.DayOfWeek].IsWorkDay)
                return false;
            // The vacation flag comes from a new ScheduleDayBO for the date, not from the cache.
            return !new ScheduleDayBO(pDate, _owner).IsVacation;
        }

        private void CalendarInfo_AfterActiveDayChanged(object sender, AfterActiveDayChangedEventArgs e)
        {
            if (_changingActiveDay)
                return;
            _changingActiveDay = true;
            try
            {
                ScheduleDayBO day = SelectedScheduleDay;
                // The active activity belongs to the day shown; another day starts with none.
                if (_activeActivity != null && _activeActivity.DateFrom.Date != day.Values.Date)
                    _activeActivity = null;
                // The selection is cleared on every change of the active day, before the views are
                // told.
                SelectedActivities.Clear();
                OnDayChangedMessageHandler?.Invoke(this, new DayChangedEventArgs(day));
            }
            finally
            {
                _changingActiveDay = false;
            }
        }

        #endregion

        #region Selection

        public void RaiseDayChanged()
        {
            OnDayChangedMessageHandler?.Invoke(this, new DayChangedEventArgs(SelectedScheduleDay));
        }

        public void RaiseActiveActivityChanged(ActivityVO pActivity)
        {
            _activeActivity = pActivity;

            CalendarInfo.SelectedAppointments.Clear();
            Appointment appointment = findAppointment(pActivity);
            if (appointment != null)
                CalendarInfo.SelectedAppointments.Add(appointment);

            AfterSelectedAppointmentChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseSelectedActivitiesChanged(object pSource, List<ActivityVO> pActivities, bool pForceCallBack)
        {
            SelectedActivities.Clear();
            if (pActivities != null)
                SelectedActivities.AddRange(pActivities);
            // If the new selection does not contain the active activity, the first selected one
            // becomes active. An empty selection leaves the active activity as it was.
            if (SelectedActivities.Count > 0 && !SelectedActivities.Contains(_activeActivity))
                _activeActivity = SelectedActivities[0];

            // The event args get the SelectedActivities list itself, so handlers see later changes
            // to it.
            OnSelectedActivitiesChangedHandler?.Invoke(this, new SelectedActivitiesChangedEventArgs(pSource, SelectedActivities, pForceCallBack));
        }

        /// <summary>
        /// The activity to select once pDeleted are gone: the first remaining one after the last
        /// deleted in the day, else the last remaining one before it, else none.
        /// </summary>
        public ActivityVO getNewActiveActivityAfterDelete(List<ActivityVO> pDeleted)
        {
            // Deleted activities are matched by Id, not by reference.
            var deletedIds = new HashSet<Guid>(pDeleted.Select(a => a.Id));
            List<ActivityVO> dayActivities = SelectedScheduleDay.Activities.Cast<ActivityVO>().ToList();
            int lastDeleted = dayActivities.FindLastIndex(a => deletedIds.Contains(a.Id));

            // Example: with day activities A, B, C, D and B and C deleted, the last deleted index
            // is 2 and the result is D. With C and D deleted, nothing follows, so the result is B.
            // If none of them are in the day, the index is -1 and the first activity is returned.
            ActivityVO after = dayActivities.Skip(lastDeleted + 1).FirstOrDefault(a => !deletedIds.Contains(a.Id));
            if (after != null)
                return after;
            // Math.Max keeps the Take count at zero or more when no deleted activity was found in
            // the day.
            return dayActivities.Take(Math.Max(lastDeleted, 0)).LastOrDefault(a => !deletedIds.Contains(a.Id));
        }

        /// <summary>
        /// Returns null for a null appointment or for a Tag that is not an ActivityVO.
        /// </summary>
        public ActivityVO getActivityVO(Appointment pAppointment) => pAppointment?.Tag as ActivityVO;

        #endregion

        #region Activities

        public void handleSaveActivity(ActivityVO pActivity) => saveActivity(pActivity);

        /// <summary>
        /// Saves the activity, or, when this planner makes update requests, files the change as an
        /// update request for the owner. Its day then shows it.
        /// </summary>
        public bool saveActivity(ActivityVO pActivity)
        {
            if (IsReadOnly)
                return false;

            // An activity without an owner is given this planner's owner.
            if (pActivity.Owner == null)
                pActivity.Owner = _owner;
            // A DateFrom of MinValue counts as unset, and the selected date is used instead.
            // Getting the day may load it.
            ScheduleDayBO day = GetScheduleDay(pActivity.DateFrom == DateTime.MinValue ? SelectedDate : pActivity.DateFrom);
            // ScheduleDay is repointed when it is missing or belongs to another date.
            if (pActivity.ScheduleDay == null || pActivity.ScheduleDay.Date.Date != day.Values.Date)
                pActivity.ScheduleDay = day.Values;

            bool saved;
            if (CreateActivityUpdateRequests || CreateActivityUpdateRequestOnce)
            {
                // The one-time flag is reset before the save, whether or not the save succeeds.
                CreateActivityUpdateRequestOnce = false;
                saved = saveAsUpdateRequest(pActivity);
            }
            else
            {
                saved = new ActivityBO(pActivity).save(true, AppSession.Instance.CurrentUser.Values, true);
            }

            if (saved)
            {
                // The day and the appointment are updated only after a successful save. The
                // appointment shows the saved activity itself, not the version from an update
                // request.
                day.addActivity(pActivity);
                putAppointment(pActivity);
            }
            return saved;
        }

        private bool saveAsUpdateRequest(ActivityVO pActivity)
        {
            // A request already loaded for the same activity Id is reused, so repeated edits of
            // one activity go into one request.
            ActivityUpdateRequestBO request = _activityURs.FirstOrDefault(r => r.UpdatedBO != null && r.UpdatedBO.Values.Id == pActivity.Id);
            if (request == null)
            {
                request = new ActivityUpdateRequestBO();
                _activityURs.Add(request);
            }
            request.InitializeUpdateRequest(new ActivityBO(pActivity));
            return request.save(AppSession.Instance.CurrentUser.Values, true);
        }

        /// <summary>Saves a changed or new activity and tells the views.</summary>
        public void updateActivity(ActivityVO pActivity)
        {
            if (!saveActivity(pActivity))
                return;
            // Views are told only after a successful save.
            OnActivityChangedMessageHandler?.Invoke(this, new ActivityChangedEventArgs(pActivity));
        }

        /// <summary>Takes date and time of the appointment over into the activity.</summary>
        public void updateActivityFromAppointment(Appointment pAppointment, ActivityVO pActivity)
        {
            pActivity.DateFrom = pAppointment.StartDateTime.Date;
            // An end date before the start date is clamped to the start date. Example: a start on
            // the 5th at 09:00 with an end on the 4th gives DateTo the 5th.
            pActivity.DateTo = pAppointment.EndDateTime.Date < pAppointment.StartDateTime.Date
                ? pAppointment.StartDateTime.Date
                : pAppointment.EndDateTime.Date;
            if (pAppointment.AllDayEvent)
            {
                // For an all-day appointment, both times become MinValue. putAppointment reads
                // that as untimed.
                pActivity.TimeStart = DateTime.MinValue;
                pActivity.TimeEnd = DateTime.MinValue;
            }
            else
            {
                pActivity.TimeStart = pAppointment.StartDateTime;
                pActivity.TimeEnd = pAppointment.EndDateTime;
            }

            // When the date moved, the activity leaves its old day, which is loaded if not cached,
            // and points at the new day's values. saveActivity adds it to the new day.
            if (pActivity.ScheduleDay == null || pActivity.ScheduleDay.Date.Date != pActivity.DateFrom)
            {
                ScheduleDayBO oldDay = pActivity.ScheduleDay == null ? null : GetScheduleDay(pActivity.ScheduleDay.Date);
                oldDay?.removeActivity(pActivity);
                pActivity.ScheduleDay = GetScheduleDay(pActivity.DateFrom).Values;
            }
        }

        public void updateActivityFromAppointmentAndSave(Appointment pAppointment)
        {
            // Appointments whose Tag is not an activity are ignored.
            if (!(pAppointment.Tag is ActivityVO activity))
                return;
            updateActivityFromAppointment(pAppointment, activity);
            updateActivity(activity);
        }

        public void deleteActivities(List<ActivityVO> pActivities)
        {
            if (IsReadOnly)
                return;
            foreach (ActivityVO activity in pActivities)
            {
                // The day is found by the activity's ScheduleDay date, or by DateFrom when
                // ScheduleDay is null.
                ScheduleDayBO day = GetScheduleDay(activity.ScheduleDay?.Date ?? activity.DateFrom);
                // An activity whose delete fails keeps its appointment, selection and active
                // state, and the loop moves on to the next one.
                if (!day.deleteActivity(activity, AppSession.Instance.CurrentUser.Values, true))
                    continue;
                removeAppointment(activity);
                SelectedActivities.Remove(activity);
                if (ReferenceEquals(_activeActivity, activity))
                    _activeActivity = null;
            }
            // One day-changed event is raised for the selected day after all deletes, even for
            // activities on other days.
            RaiseDayChanged();
        }

        /// <summary>Deletes the activities behind the appointments (the views drop the appointments).</summary>
        public void deleteAppointments(IEnumerable<Appointment> pAppointments)
        {
            // Appointments without an activity behind them are dropped before deleting.
            List<ActivityVO> activities = pAppointments.Select(getActivityVO).Where(a => a != null).ToList();
            deleteActivities(activities);
        }

        /// <summary>Checks that the activity may still be changed; pValidation names a server rule group.</summary>
        public static bool ValidateActivity(ActivityVO pActivity, string pValidation)
        {
            if (pActivity == null)
                return false;
            if (pActivity.Closed)
            {
                AppMessageBox.Show(Seltevan.Common.Utils.SharedStringsHelper.Text("msgActivityClosed", "The activity is closed and can't be changed."),
                    "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Without a rule group, or for a new activity, the check passes with no server call. A
            // closed activity fails before this point.
            if (string.IsNullOrEmpty(pValidation) || pActivity.IsNew)
                return true;

            var validationService = Dalnetix.Core.ServiceLocator.Locator.Get<Dalnetix.Validation.Service.Contract.IValidationService>("ValidationService");
            // A rule group the server does not define passes.
            if (!validationService.IsValidationDefined(pValidation))
                return true;

            var dto = new ActivityDto
            {
                Id = pActivity.Id,
                ActivityTypeId = pActivity.Type.Id,
                ActivityTypeName = pActivity.Type.TypeName,
                ActivityNote = pActivity.Notes,
                DateFrom = pActivity.DateFrom,
                DateTo = pActivity.DateTo,
                OwnerId = pActivity.Owner?.Id ?? Guid.Empty,
                OwnerName = pActivity.Owner?.DisplayName,
                SubjectId = pActivity.ReferencedObject?.Id ?? Guid.Empty,
                SubjectName = pActivity.ReferencedObject?.DisplayName
            };
            var results = validationService.Validate(dto, pValidation, new Dictionary<string, object>());
            if (results.Result == Dalnetix.Validation.Service.Contract.Dto.ValidationResult.OK)
                return true;

            // Only errors of the "error" kind are shown, with literal backslash-n sequences turned
            // into line breaks. The method returns false even when no message is shown.
            var errors = results.Errors?.GetErrors("error");
            if (errors != null && errors.Count > 0)
                AppMessageBox.Show(string.Join("\n", errors.Select(msg => msg.Id.Replace("\\n", "\n"))), "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// A new activity on the first open day for a person or institution; with pShowDialog the
        /// user completes it in the activity dialog, otherwise it is saved as a visit straight away.
        /// </summary>
        public bool createNewActivityForFirstOpenDay(IBusinessObject pReferencedObject, bool pShowDialog)
        {
            ScheduleDayBO day = GetFirstOpen();
            // Planning is refused when there is no first open day, when that day is read-only, or
            // when the planner is read-only.
            if (day == null || day.IsReadOnly || IsReadOnly)
            {
                AppMessageBox.Show(Seltevan.Common.Utils.SharedStringsHelper.Text("msgCantPlanAct", "You can't plan activities for selected day!"),
                    "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            ActivityVO activity = newActivityFor(pReferencedObject, day.Values.Date);
            // With the dialog, saving is left to displayGeneralActivityDialog. Without it,
            // updateActivity saves the activity and tells the views.
            if (pShowDialog)
                return displayGeneralActivityDialog(activity);
            updateActivity(activity);
            return true;
        }

        /// <summary>A new visit of the person or institution on the selected day, in the activity dialog.</summary>
        public bool createNewActivity(IBusinessObject pReferencedObject)
        {
            if (IsReadOnly || SelectedScheduleDay.IsReadOnly)
            {
                AppMessageBox.Show(Seltevan.Common.Utils.SharedStringsHelper.Text("msgCantPlanAct", "You can't plan activities for selected day!"),
                    "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return displayGeneralActivityDialog(newActivityFor(pReferencedObject, SelectedDate));
        }

        /// <summary>A new visit of the default activity type on the selected day, in the activity dialog.</summary>
        public bool createNewVisit()
        {
            if (IsReadOnly || SelectedScheduleDay.IsReadOnly)
                return false;
            // The configured default type for the data owner user is used, and the person visit
            // type when there is none.
            ActivityTypeVO type = ActivityTypeSL.Instance.getDefaultActivityType(AppSession.Instance.SystemInfo.Values.DefaultActivityType, AppSession.Instance.DataOwnerUser)
                ?? ActivityTypeSL.Instance.getPersonVisit();
            // An all-day appointment on the selected date serves as the template for the new
            // activity.
            return displayGeneralActivityDialog(new Appointment(SelectedDate, SelectedDate) { AllDayEvent = true }, type);
        }

        /// <summary>
        /// Asks for representatives and regions (multi double visit dialog) and plans one double
        /// visit for each pair on pDay. True when at least one was planned.
        /// </summary>
        public bool AddMultipleDoubleVisit(ScheduleDayBO pDay)
        {
            if (IsReadOnly || pDay == null || pDay.IsReadOnly)
                return false;

            // The dialog gets the day and a UserBO of the owner. The plans are the first list of
            // that type among the returned values.
            DialogResult result = showDialog(GuiRequestor.FormTypes.PlanEventMultiDoubleVisitFRM, out object[] returned, pDay, new UserBO(_owner));
            if (result != DialogResult.OK)
                return false;

            List<PlanEventMultiDoubleVisitData> plans = returned?.OfType<List<PlanEventMultiDoubleVisitData>>().FirstOrDefault();
            if (plans == null || plans.Count == 0)
                return false;

            ActivityTypeVO type = ActivityTypeSL.Instance.getDoubleVisit();
            bool planned = false;
            // Each representative and region pair is saved on its own. Failed saves are skipped,
            // and one day-changed event follows when any succeeded.
            foreach (PlanEventMultiDoubleVisitData plan in plans)
            {
                ActivityVO activity = ActivityBO.createActivity(type);
                activity.Owner = _owner;
                activity.DateFrom = pDay.Values.Date;
                activity.DateTo = pDay.Values.Date;
                activity.ScheduleDay = pDay.Values;
                // The representative and region are referenced by Id only.
                activity.ReferencedObject = new UserVO(plan.RepId);
                activity.District = new GeoUnitVO(plan.RegionId);
                if (saveActivity(activity))
                    planned = true;
            }
            if (planned)
                RaiseDayChanged();
            return planned;
        }

        private ActivityVO newActivityFor(IBusinessObject pReferencedObject, DateTime pDate)
        {
            // Anything other than a PersonBO gets the institution visit type. Values are copied
            // only from a PersonBO or an InstitutionBO.
            ActivityTypeVO type = pReferencedObject is PersonBO
                ? ActivityTypeSL.Instance.getPersonVisit()
                : ActivityTypeSL.Instance.getInstitutionVisit();
            ActivityVO activity = ActivityBO.createActivity(type);
            activity.Owner = _owner;
            activity.DateFrom = pDate.Date;
            activity.DateTo = pDate.Date;
            // The day's values are attached here, which loads the day when it is not cached.
            activity.ScheduleDay = GetScheduleDay(pDate).Values;

            var bo = new ActivityBO(activity);
            if (pReferencedObject is PersonBO person)
                bo.updateActivityValues(person);
            else if (pReferencedObject is InstitutionBO institution)
                bo.updateActivityValues(institution);
            return activity;
        }

        #endregion

        #region Dialogs

        /// <summary>Opens the active activity in the activity dialog.</summary>
        public bool displayGeneralActivityDialog()
        {
            if (_activeActivity == null)
                return false;
            return displayGeneralActivityDialog(_activeActivity);
        }

        public bool displayGeneralActivityDialog(ActivityVO pActivity) => displayGeneralActivityDialog(pActivity, false);

        /// <summary>
        /// Shows the activity dialog; with pReadOnly the notes can't be edited (someone else's
        /// activity). A confirmed activity is saved and the views are told.
        /// </summary>
        public bool displayGeneralActivityDialog(ActivityVO pActivity, bool pReadOnly)
        {
            // Notes are shown always, but are editable only when neither this call nor the planner
            // is read-only.
            var options = new ActivityDisplayOptions { AreNotesVisible = true, AreNotesEditable = !pReadOnly && !IsReadOnly };
            DialogResult result = showDialog(GuiRequestor.FormTypes.PlanGeneralEventFRM, out object[] returned, pActivity, this, options);
            if (result != DialogResult.OK)
                return false;

            // The dialog may hand back another ActivityVO. Otherwise the one passed in is used.
            ActivityVO activity = returned?.OfType<ActivityVO>().FirstOrDefault() ?? pActivity;
            // In read-only mode nothing is saved, but the activity still becomes the active one
            // and its appointment is selected.
            if (!pReadOnly)
                updateActivity(activity);
            RaiseActiveActivityChanged(activity);
            return true;
        }

        /// <summary>Someone else's activity (from the states list): shown without note editing or saving.</summary>
        public bool displayGeneralActivityDialogForNotOwningActivity(ActivityVO pActivity) => displayGeneralActivityDialog(pActivity, true);

        /// <summary>A new activity of pType at the time of pAppointment, in the activity dialog.</summary>
        public bool displayGeneralActivityDialog(Appointment pAppointment, ActivityTypeVO pType)
        {
            // Refused when the planner or the appointment's start day is read-only.
            if (IsReadOnly || GetScheduleDay(pAppointment.StartDateTime).IsReadOnly)
                return false;

            ActivityVO activity = ActivityBO.createActivity(pType);
            activity.Owner = _owner;
            // The activity has no ScheduleDay yet, so updateActivityFromAppointment attaches the
            // day of the appointment's start.
            updateActivityFromAppointment(pAppointment, activity);
            return displayGeneralActivityDialog(activity);
        }

        /// <summary>Double click on the day: the contact report where one is due, else the activity.</summary>
        public void displayDefaultDialog()
        {
            if (_activeActivity == null)
                return;
            var bo = new ActivityBO(_activeActivity);
            // The contact report opens only when it is allowed, still uncompleted, and not in the
            // future. Every other case opens the activity dialog.
            if (bo.ContactReportAllowed && bo.HasUncompletedContactReport && !bo.IsInFuture)
                ShowContactReport(_activeActivity);
            else
                displayGeneralActivityDialog(_activeActivity);
        }

        public void displayContactReport() => ShowContactReport();

        public void ShowContactReport()
        {
            if (_activeActivity != null)
                ShowContactReport(_activeActivity);
        }

        /// <summary>Opens the activity report of pActivity; its day and views are refreshed afterwards.</summary>
        public void ShowContactReport(ActivityVO pActivity)
        {
            if (pActivity == null)
                return;
            if (!new ActivityBO(pActivity).IsContactReportAllowed)
            {
                AppMessageBox.Show(Seltevan.Common.Utils.SharedStringsHelper.Text("ctxmnuMain_ContactReportNA", "Contact report not available"),
                    "Problem", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ActivityReportFRM, this, pActivity);
            // After the report form, the report status is read and the appointment is redrawn
            // before the views are told.
            new ActivityBO(pActivity).getReportStatus();
            putAppointment(pActivity);
            OnActivityChangedMessageHandler?.Invoke(this, new ActivityChangedEventArgs(pActivity));
        }

        /// <summary>The dialog for planning one activity type for many targets on the selected day.</summary>
        public void displayPlanEventMultiDialog()
        {
            if (IsReadOnly)
                return;
            showDialog(GuiRequestor.FormTypes.PlanEventMultiFRM, out _, true);
        }

        /// <summary>The same dialog, with the persons or institutions to plan already in.</summary>
        public void DisplayPlanEventMultiDialog(List<object> pTargets)
        {
            if (IsReadOnly)
                return;
            // The false flag and the target list go to the form, with targets that are not
            // IBusinessObject filtered out.
            showDialog(GuiRequestor.FormTypes.PlanEventMultiFRM, out _, false, pTargets.OfType<IBusinessObject>().ToList());
        }

        /// <summary>The dialog for one activity over several days of pSchedule.</summary>
        public void displayPlanMultiDayEventDialog(ScheduleGUIO pSchedule)
        {
            if (IsReadOnly)
                return;
            // Without a planner given, this one is passed. The views are told only on OK.
            if (showDialog(GuiRequestor.FormTypes.PlanEventMultiDayFRM, out _, pSchedule ?? this) == DialogResult.OK)
                RaiseDayChanged();
        }

        /// <summary>
        /// Asks the shell for a modal form and waits for its answer (the shell answers through
        /// NotifyDialogCompleted with the token passed along).
        /// </summary>
        private static DialogResult showDialog(GuiRequestor.FormTypes pForm, out object[] pReturned, params object[] pParameters)
        {
            // The token picks this request's answer out of all completions raised through the
            // shared GuiRequestor event.
            var token = new GuiRequestor.DialogToken();
            DialogResult result = DialogResult.None;
            object[] returned = null;

            void completed(object sender, GuiRequestor.DialogCompletedEventArgs e)
            {
                if (e.Token != token)
                    return;
                result = e.DialogResult;
                returned = e.Parameters;
            }

            GuiRequestor.Instance.OnDialogCompletedMessageHandler += completed;
            try
            {
                // The token is appended as the last form parameter. The result is read only after
                // DemandFormDisplay returns, so a completion arriving later is not seen and the
                // result stays None.
                GuiRequestor.Instance.DemandFormDisplay(pForm, pParameters.Append(token).ToArray());
            }
            finally
            {
                GuiRequestor.Instance.OnDialogCompletedMessageHandler -= completed;
            }
            pReturned = returned;
            return result;
        }

        #endregion

        #region Appointments and drag and drop

        /// <summary>Subject, colour and look of every appointment follow its activity again.</summary>
        public void UpdateAppointmentsAppearance()
        {
            foreach (Appointment appointment in CalendarInfo.Appointments)
            {
                if (appointment.Tag is ActivityVO activity)
                    applyAppearance(appointment, activity);
            }
        }

        /// <summary>Day summary for the month view: state of the day and its activities by type.</summary>
        public UltraToolTipInfo getToolTip(ScheduleDayBO pDay)
        {
            if (pDay == null)
                return null;

            var text = new System.Text.StringBuilder();
            // A closed day is reported as closed even when it is also a vacation day.
            if (pDay.IsClosed)
                text.AppendLine(Seltevan.Common.Utils.SharedStringsHelper.Text("txtDayClosed", "Day is closed"));
            else if (pDay.IsVacation)
                text.AppendLine(Seltevan.Common.Utils.SharedStringsHelper.Text("txtVacation", "Vacation"));

            // Activities are counted per type name in order of first appearance, giving lines such
            // as "Visit: 3". Activities without a type are counted under an empty name.
            foreach (IGrouping<string, ActivityVO> group in pDay.Activities.Cast<ActivityVO>().GroupBy(a => a.Type?.TypeName ?? string.Empty))
                text.AppendLine(group.Key + ": " + group.Count());

            // A day with no state line and no activities gets no tooltip.
            if (text.Length == 0)
                return null;
            return new UltraToolTipInfo(text.ToString().TrimEnd(), ToolTipImage.Default, pDay.Values.Date.ToLongDateString(), DefaultableBoolean.True);
        }

        public void HandleDragOver(Day pDay, DragEventArgs e)
        {
            // Copy is offered only where HandleDrop would accept the data.
            e.Effect = canDrop(pDay?.Date, e.Data) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        public void HandleDragDrop(Day pDay, DragEventArgs e, Control pTarget)
        {
            if (pDay == null)
                return;
            HandleDrop(pDay.Date, e.Data, pTarget);
        }

        /// <summary>
        /// Plans what was dropped on pDate: activities (new ones from search grids, existing ones
        /// from the planner) and appointments move there, an activity type tool opens the dialog
        /// for a new activity of that type.
        /// </summary>
        public void HandleDrop(DateTime pDate, IDataObject pData, object pSource)
        {
            if (!canDrop(pDate, pData))
                return;

            // The data kinds are tried in order: a list of activity objects, then selected
            // appointments, then a toolbar tool. The first match wins.
            if (pData.GetData(typeof(List<ActivityBO>)) is List<ActivityBO> activities)
            {
                foreach (ActivityBO activity in activities)
                    moveActivity(activity.Values, pDate);
                // Only this kind of drop also moves the selected date to the target.
                SelectedDate = pDate;
                RaiseDayChanged();
            }
            else if (pData.GetData(typeof(SelectedAppointmentsCollection)) is SelectedAppointmentsCollection appointments)
            {
                // The loop runs over a copy of the dropped collection. Closed activities are
                // refused with a message, and the others move.
                foreach (Appointment appointment in appointments.ToList())
                {
                    if (appointment.Tag is ActivityVO activity && ValidateActivity(activity, null))
                        moveActivity(activity, pDate);
                }
                RaiseDayChanged();
            }
            else if (getDroppedTool(pData) is ToolBase tool)
            {
                // The tool key is matched to an activity type key, and an unknown key does
                // nothing.
                ActivityTypeVO type = ActivityTypeSL.Instance.List.FirstOrDefault(t => t.TypeKey == tool.Key);
                if (type != null)
                    displayGeneralActivityDialog(new Appointment(pDate.Date, pDate.Date) { AllDayEvent = true }, type);
            }
        }

        private bool canDrop(DateTime? pDate, IDataObject pData)
        {
            if (IsReadOnly || pDate == null || pData == null)
                return false;
            // Checking the day may load it into the cache during drag-over.
            if (GetScheduleDay(pDate.Value).IsReadOnly)
                return false;
            return pData.GetDataPresent(typeof(List<ActivityBO>))
                || pData.GetDataPresent(typeof(SelectedAppointmentsCollection))
                || getDroppedTool(pData) != null;
        }

        private static ToolBase getDroppedTool(IDataObject pData)
        {
            // Every format is tried, because a tool may arrive under any format name.
            foreach (string format in pData.GetFormats())
            {
                if (pData.GetData(format) is ToolBase tool)
                    return tool;
            }
            return null;
        }

        /// <summary>Puts the activity on pDate keeping its times and length in days, and saves it.</summary>
        private void moveActivity(ActivityVO pActivity, DateTime pDate)
        {
            // The length in days is kept. Example: the 3rd to the 5th is two days, and a drop on
            // the 10th gives the 10th to the 12th. An end not after the start gives zero.
            int days = pActivity.DateTo > pActivity.DateFrom ? (pActivity.DateTo.Date - pActivity.DateFrom.Date).Days : 0;
            // The activity leaves its old day only when that day is cached and differs from the
            // target.
            if (pActivity.ScheduleDay != null && pActivity.ScheduleDay.Date.Date != pDate.Date && _days.TryGetValue(pActivity.ScheduleDay.Date.Date, out ScheduleDayBO oldDay))
                oldDay.removeActivity(pActivity);

            pActivity.DateFrom = pDate.Date;
            pActivity.DateTo = pDate.Date.AddDays(days);
            // Set times keep their time of day. The end time moves to the new end date.
            if (pActivity.TimeStart != DateTime.MinValue)
                pActivity.TimeStart = pDate.Date + pActivity.TimeStart.TimeOfDay;
            if (pActivity.TimeEnd != DateTime.MinValue)
                pActivity.TimeEnd = pDate.Date.AddDays(days) + pActivity.TimeEnd.TimeOfDay;
            pActivity.ScheduleDay = GetScheduleDay(pDate).Values;
            updateActivity(pActivity);
        }

        private void putDay(ScheduleDayBO pDay)
        {
            // The cache entry is replaced, and that date's appointments are removed before being
            // rebuilt, so reloading a day adds no duplicates.
            _days[pDay.Values.Date.Date] = pDay;
            foreach (Appointment appointment in CalendarInfo.Appointments
                         .Where(a => a.Tag is ActivityVO act && act.ScheduleDay != null && act.ScheduleDay.Date.Date == pDay.Values.Date.Date)
                         .ToList())
                CalendarInfo.Appointments.Remove(appointment);
            foreach (ActivityVO activity in pDay.Activities)
                putAppointment(shownVersion(activity));
        }

        /// <summary>The requested version of the activity while update request changes are displayed.</summary>
        private ActivityVO shownVersion(ActivityVO pActivity)
        {
            if (!DisplayURsChanges)
                return pActivity;
            // Only requests still in New status replace the activity. UpdatedBO is non-null here
            // because of the filter.
            ActivityUpdateRequestBO request = _activityURs.FirstOrDefault(r => r.UpdatedBO != null && r.UpdatedBO.Values.Id == pActivity.Id
                && r.Values.Status == UpdateRequestVO.UpdateRequestStatus.New);
            return request?.UpdatedBO.Values ?? pActivity;
        }

        private Appointment findAppointment(ActivityVO pActivity)
        {
            if (pActivity == null)
                return null;
            // Appointments are matched by activity Id, so a different ActivityVO instance of the
            // same activity finds the same appointment.
            return CalendarInfo.Appointments.FirstOrDefault(a => a.Tag is ActivityVO act && act.Id == pActivity.Id);
        }

        private void putAppointment(ActivityVO pActivity)
        {
            Appointment appointment = findAppointment(pActivity);
            if (appointment == null)
            {
                // A new appointment starts with the activity's dates, and its times are set below.
                appointment = new Appointment(pActivity.DateFrom, pActivity.DateTo);
                CalendarInfo.Appointments.Add(appointment);
            }
            appointment.Tag = pActivity;

            // An activity counts as timed only when both times are set. Otherwise the appointment
            // is all-day from the DateFrom to the DateTo date.
            bool timed = pActivity.TimeStart != DateTime.MinValue && pActivity.TimeEnd != DateTime.MinValue;
            appointment.AllDayEvent = !timed;
            appointment.StartDateTime = timed ? pActivity.DateFrom.Date + pActivity.TimeStart.TimeOfDay : pActivity.DateFrom.Date;
            appointment.EndDateTime = timed ? pActivity.DateTo.Date + pActivity.TimeEnd.TimeOfDay : pActivity.DateTo.Date;
            applyAppearance(appointment, pActivity);
        }

        private void removeAppointment(ActivityVO pActivity)
        {
            Appointment appointment = findAppointment(pActivity);
            if (appointment == null)
                return;
            CalendarInfo.Appointments.Remove(appointment);
            // The appointment is also dropped from the selection, so no selected appointment
            // points at a deleted activity.
            CalendarInfo.SelectedAppointments.Remove(appointment);
        }

        private void applyAppearance(Appointment pAppointment, ActivityVO pActivity)
        {
            var bo = new ActivityBO(pActivity);
            string subject = pActivity.Type?.TypeName ?? string.Empty;
            string target = pActivity.ReferencedObject?.DisplayName;
            if (!string.IsNullOrEmpty(target))
                subject += " - " + target;
            pAppointment.Subject = subject;
            pAppointment.BarColor = bo.GetColorForGridSelector();
            pAppointment.Appearance.ForeColor = pActivity.Closed ? Color.Gray : Color.Black;
            // Italic marks an activity that has any loaded update request, whatever its status.
            pAppointment.Appearance.FontData.Italic = _activityURs.Any(r => r.UpdatedBO != null && r.UpdatedBO.Values.Id == pActivity.Id)
                ? DefaultableBoolean.True
                : DefaultableBoolean.False;
        }

        #endregion

        /// <summary>
        /// The visited places of the day in visit order, joined by the tracking diary separator
        /// (for the car diary route). With pOnlyClosedAndCompleted only closed, completed visits count.
        /// </summary>
        public string getNavigationByActivities(DateTime pDate, bool pOnlyClosedAndCompleted = false)
        {
            var settings = AppSession.Instance.GetModuleSetting<TrackingDiaryModuleSetting>();
            // Without a configured separator, "-" is used.
            string separator = string.IsNullOrEmpty(settings?.NavigationFormatForTrackingDiarySeparator) ? "-" : settings.NavigationFormatForTrackingDiarySeparator;
            bool ignoreSame = settings != null && settings.NavigationFormatForTrackingDiary_IgnoreSameAddresses;

            var places = new List<string>();
            // Visits are ordered by start time, so untimed visits with a MinValue start come
            // first.
            foreach (ActivityAndAddressVO visit in GetScheduleDay(pDate).getVisitsWithAddress(pOnlyClosedAndCompleted)
                         .OrderBy(v => v.Activity.TimeStart))
            {
                string place = visit.Address?.City;
                if (string.IsNullOrWhiteSpace(place))
                    continue;
                // Only consecutive repeats are dropped: cities A, A, B, A give "A-B-A".
                if (ignoreSame && places.Count > 0 && places[places.Count - 1] == place)
                    continue;
                places.Add(place);
            }
            return string.Join(separator, places);
        }

        public override string ToString() => _owner.DisplayName;
    }
}
