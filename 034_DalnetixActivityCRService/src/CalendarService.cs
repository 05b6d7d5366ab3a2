/*
 * Computes per-user calendar figures (working days, holidays, full days off, day summaries) and
 * closes a user's days in order. Closing and its validation both walk each day from the one after
 * the user's last closed day up to the requested date, running a chain of close-day actions for
 * each day. The last closed day is cached per user for five minutes, and day summaries and
 * waypoint collections for two minutes. Closing a day drops the last-closed cache entry and
 * publishes a change message for that day's summary key once the transaction completes. Working
 * days come from configured non-working weekdays; holidays and vacations come from calendar
 * records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIVONOR.Core.Messaging;
using Welvolor.FilterChain;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Contract.Settings;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Serilog;
using Spring.Context.Support;
using Spring.Transaction.Interceptor;
using Spring.Util;

namespace Dalnetix.ActivityCR.Service
{
    public class CalendarService : ICalendarService
    {
        #region Vars

        /// <summary>
        /// Prefix for the per-user cache key of the last closed day; the user id is appended.
        /// GetLastClosedDay reads and writes this key, and CloseDay removes it.
        /// </summary>
        private const string LastCloseDayCacheKey = "LastCloseDay_";

        private static readonly ILogger log = Log.ForContext<ManageActivityService>();

        #endregion

        #region Services

        public ISecurityService SecurityService { get; set; }
        public Dalnetix.Cache.Service.Contract.ICacheService CacheService { get; set; }
        public IValidationService ValidationService { get; set; }
        public IManageActivityService ActivityService { get; set; }
        
        #endregion

        #region Daos

        public IActivityDao ActivityDao { get; set; }
        public IDao<StdQnrResult> QnrResultDao { get; set; }
        public ICalendarDao CalendarDao { get; set; }
        public IUserDetailDao UserDetailDao { get; set; }

        #endregion

        public ISettingsProvider<GeneralSettings> GeneralSettings { get; set; }

        #region Helpers
        public ActivityLogHelper ActivityLogHelper { get; set; }

        #endregion

        #region ActionChains

        public CloseDayActionChain CloseDayActionChain { get; set; }
        /// <summary>
        /// Resolved from Resolver on every access rather than held in a field. GetDaySummary uses
        /// it to build a summary.
        /// </summary>
        public DaySummaryActionChain DaySummaryActionChain => Resolver.Resolve<DaySummaryActionChain>();

        public CalendarDetailActionChain CalendarDetailActionChain => Resolver.Resolve<CalendarDetailActionChain>();

        /// <summary>
        /// Same chain type as DaySummaryActionChain, resolved under its own registration name.
        /// GetDaySummaryWaypoints uses it to fill waypoints instead of a summary.
        /// </summary>
        public DaySummaryActionChain DaySummaryWaypointActionChain => Resolver.Resolve<DaySummaryActionChain>("DaySummaryWaypointActionChain");
        #endregion

        #region Configurations

        public CalendarSettingsProvider CalendarSettings { get; set; }
        public IUserStartDateSettings UserStartDateSettings { get; set; }
        
        #endregion

        public IMessageBusManager MessageBusManager { get; set; }

        /// <summary>
        /// IoC for service provider
        /// </summary>
        public virtual IResolver Resolver { get; set; }

        #region ICalendarService Members

        /// <summary>
        /// Counts the days in the range and subtracts non-working weekdays, holidays on working
        /// days, and the current user's full-day-off activities. Example: seven days with two
        /// non-working weekdays, one holiday on a weekday and one full-day-off activity gives 7 - 2
        /// - 1 - 1 = 3 working days.
        /// </summary>
        public DateRangeDetailDto GetDateRangeDetail(DateTime from, DateTime to)
        {
            // The cast drops any fraction, so the count is inclusive of both ends only in whole
            // days. From midnight to noon of the next day gives 1.5, then 1, then 2 days.
            int days = (int) to.Subtract(from).TotalDays + 1;
            IList<Calendar> calendars = CalendarDao.FindByDateRange(from, to);

            int holidayCount = 0;
            int fillerDayCount = 0;

            for (var d = from; d <= to; d = d.AddDays(1))
            {
                // A holiday or vacation on a non-working weekday is counted only as a filler day,
                // so no date is subtracted twice by these two counters.
                if (IsWorkingDay(d))
                {
                    if (calendars.Any(x => x.Date == d && (x.IsHoliday > 0 || x.IsVacation > 0)))
                    {
                        holidayCount++;
                    }
                }
                else
                {
                    fillerDayCount++;
                }
            }
            
            var types = CalendarSettings.Settings.ActivityFullDayOff;
            var fullDayOffTypeDtos = ActivityTypeDetails.ET.Where(x => types.Contains(x.Key)).ToList();

            var seearch = new ActivityPagingInfoDto() {PageIndex = 0, PageSize = 0};
            var sort = new SortingInfoDto(null, SortDirection.Ascending);
            var filter = new ActivitySearchFilterDto
            {
                DateFrom = from, 
                DateTo = to, 
                Owner = SecurityService.CurrentUser.Id,
                Types = fullDayOffTypeDtos.Count == 0 ? new[] {Guid.Empty} : fullDayOffTypeDtos.Select(x => x.Id).ToArray(),
                NormalizeMultiday = true
            };

            // The activities are counted as returned by the search with NormalizeMultiday set.
            // They are not matched against the holiday or filler days counted above.
            int fullDayOffCnt = ActivityService.SearchActivityByScheduleDay(filter, seearch, sort, false).CurrentData.ToList().Count;

            var workingDays = days - fillerDayCount - holidayCount - fullDayOffCnt;

            var res = new DateRangeDetailDto
            {
                Days = days,
                NoOfWorkingDays = workingDays,
                Holidays = holidayCount,
                FullDayOff = fullDayOffCnt
            };
            return res;
        }
        
        /// <summary>
        /// Removes the timestrip check, so the final checking and blocking closing days won't be used.
        /// </summary>
        /// <returns>OperationResult</returns>
        [Transaction]
        public OperationResultDto ValidateDay(DateTime date, Guid? owner)
        {
            // A null owner means the current user. Later calls use this resolved id.
            var userid = owner ?? SecurityService.CurrentUser.Id;
            var filter = new ActivitySearchFilterDto {DateFrom = date, DateTo = date, Owner = userid};
            var paging = new ActivityPagingInfoDto {PageSize = 0};

            var sort = new SortingInfoDto
            {
                SortDirection = SortDirection.Ascending, SortingColumn = "DateFrom;TimeStart;Adddate"
            };

            var acts = ActivityService.SearchActivityByScheduleDay(filter, paging, sort, false);
            IList<ActivitySimpleDto> activities = new List<ActivitySimpleDto>();
            // The filter covers a single date, so at most one schedule-day entry is expected. Any
            // more raises ArgumentOutOfRangeException.
            if (acts.CurrentData.Count() > 1)
            {
                throw new ArgumentOutOfRangeException();
            }
            
            ScheduleDaySimpleDto activityByDay = acts.CurrentData.FirstOrDefault();

            if (activityByDay != null)
            {
                activities = activityByDay.Activities;
            }

            // The summary is read through the cache, because bypasscache is false.
            var daySummaryDto = GetDaySummary(date, userid, false, false);

            ValidationResultsDto results = null;
            OperationResultDto opresult = new OperationResultDto(); ;

            // The owner argument is passed as given, so a null owner lets GetLastClosedDay fall
            // back to the current user.
            var lastcdate = GetLastClosedDay(owner);
            var prms = new DaySummaryDto() { Day = date, Owner = userid };
            prms.LastClosedDate = lastcdate.Day;
            var parameters = new Dictionary<string, object> {
                                                                {"daysummary", daySummaryDto}, 
                                                                {"activities", activities }, 
                                                                {"interrupt", false}
                                    };

            // The "DayStatus" rules run first. The "CloseDay" rules and the close-day actions run
            // only when this step returns OK. Any other result fails the operation with the
            // resolved error messages.
            results = ValidationService.Validate(prms, "DayStatus", parameters);

            if (results.Result == ValidationResult.OK)
            {
                results = ValidationService.Validate(prms, "CloseDay", parameters);
                // A Warning from the close-day rules returns the messages as a warning and skips
                // the action checks. Every other result goes on to the per-day action validation.
                if (results.Result == ValidationResult.Warning)
                {
                    opresult.ErrorMessages = results.Errors.GetResolvedErrors("error", ContextRegistry.GetContext()).OfType<string>().ToList();
                    opresult.Result = OperationResultDto.OpResult.Warning;
                }
                else
                {
                    ValidateCloseDayActions(date, userid, lastcdate.Day, opresult);
                }
            }
            else
            {
                opresult.ErrorMessages = results.Errors.GetResolvedErrors("error", ContextRegistry.GetContext()).OfType<string>().ToList();
                opresult.Result = OperationResultDto.OpResult.Fail;
            }

            return opresult;
        }

        /// <summary>
        /// Dry-runs Validate on every CloseDayAction in the chain, for each day from the day after
        /// lastclosed through date. The first failing action turns res into a warning, appends its
        /// messages and stops. Later actions and later days are not checked. Nothing happens when
        /// no chain is set.
        /// </summary>
        private void ValidateCloseDayActions(DateTime date, Guid userid, DateTime lastclosed, OperationResultDto res)
        {
            if (CloseDayActionChain == null) return;

            var datet = lastclosed.AddDays(1);
            // If the user has already closed up to or past the date, only the date itself is
            // checked, so at least one day is always validated.
            if (datet > date) datet = date;
            while (datet <= date)
            {
                var inp = new CloseDayContextDto 
                {
                    Audit = null,
                    UserId = userid,
                    CurrentDate = datet,
                    Result = new List<DaySummaryDto>()
                };
                foreach (var item in CloseDayActionChain.OfType<CloseDayAction>())
                {
                    var parms = inp;
                    if (!item.Validate(ref parms))
                    {
                        res.Result = OperationResultDto.OpResult.Warning;
                        foreach (var msg in parms.ErrorMessages)
                        {
                            res.ErrorMessages.Add(msg);
                        }
                        return;
                    }
                }
                datet = datet.AddDays(1);
            }
        }


        /// <summary>
        /// Closes every open day from the day after the user's last closed day through date, in
        /// order. It returns the summaries that the close-day actions collected in the shared
        /// result list.
        /// </summary>
        [Transaction]
        public IList<DaySummaryDto> CloseDay(DateTime date, GeoAuditInfoDto audit)
        {
            var userid = SecurityService.CurrentUser.Id;
            var now = DateTime.Now.ToUtcKind();

            #region "Geo Audit Handling"

            // With the state log on, the caller must supply audit data when device time or GPS
            // logging is enabled. Otherwise the caller's audit is replaced with one stamped with
            // the server's UTC time. With the state log off, audit passes through unchanged.
            if (GeneralSettings.Settings.UseActivityStateLog)
            {
                if (GeneralSettings.Settings.LogDeviceTime || GeneralSettings.Settings.LogGPSCoordinates)
                {
                    AssertUtils.ArgumentNotNull(audit, "AuditInfo");
                }
                else
                {
                    audit = new GeoAuditInfoDto {Date = now};
                }
            }

            #endregion

            var lastcdate = GetLastClosedDay(userid).Day;
            lastcdate = lastcdate.AddDays(1);
            var result = new List<DaySummaryDto>();
            // When the date is already closed, the loop still runs once for the date itself.
            if (lastcdate > date) lastcdate = date;

            while (lastcdate <= date)
            {
                var inp = new CloseDayContextDto
                          {
                              Audit = audit,
                              UserId = userid,
                              CurrentDate = lastcdate,
                              Result = result
                          };
                
                // The first day the chain fails ends the call with DayCannotBeClosedException. It
                // carries the chain's messages joined by commas, if there are any. Days already
                // processed in this loop are not undone here.
                if(!CloseDayActionChain.Process(ref inp))
                {
                    if(inp.ErrorMessages.Any())
                    {
                        throw new DayCannotBeClosedException(string.Join(",", inp.ErrorMessages));
                    }
                    throw new DayCannotBeClosedException();
                }

                #region CacheClearing

                // The cached last closed day is dropped after each day, so the next
                // GetLastClosedDay reads the new value from the DAO.
                CacheService.Remove(LastCloseDayCacheKey + userid.ToString());

                // The format matches GetDaySummary's key but uses the date's midnight ticks. It
                // therefore addresses summaries cached under a midnight DateTime.
                var cachekey = $"@@CS_{lastcdate.Date.Ticks}_{userid}";

                MessageBusManager.Bus.PublishWhenTransactionCompletes(new ObjectChangedMessage()
                                                                      {
                                                                          CacheKey = cachekey
                                                                      } );

                #endregion

                lastcdate = lastcdate.AddDays(1);
            }
            return result;
        }


        /// <summary>
        /// Returns a clone of a cached DaySummaryDto. Callers such as GetFirstOpenDay change the
        /// returned Day without altering the cached copy.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public DaySummaryDto GetLastClosedDay(Guid? user = null)
        {
            var user2 = user ?? SecurityService.CurrentUser.Id;

            #region "Cache Access"

            var res = CacheService.Get<DaySummaryDto>(LastCloseDayCacheKey + user2.ToString());
            if (res != null)
            {
                return res.Clone();
            }

            #endregion

            var cdate = UserStartDateSettings.Settings;
            DateTime? lastdate = null;
            // When the user's start date is more than three months back, the search first looks
            // only from three months ago. It widens to the start date only if that finds nothing.
            var limit = DateTime.Today.AddMonths(-3).ToUtcDate();
            if (cdate < limit)
            {
                lastdate = ActivityDao.GetLastClosedDayForUser(user2, limit);
            }
            if (!lastdate.HasValue)
            {
                lastdate = ActivityDao.GetLastClosedDayForUser(user2, cdate);
            }
            if (!lastdate.HasValue)
            {
                // With no closed day found, the day before the start date counts as the last
                // closed day. The next day to close is then the start date.
                lastdate = cdate.AddDays(-1);
            }
            res = new DaySummaryDto
            {
                Day = lastdate.Value,
                IsClosed = true,
                IsCompleted = true,
                Owner = user2,
                Events = new List<ObjectWithIdDto>()
            };

            #region "CacheAdd"

            CacheService.Add(res, LastCloseDayCacheKey + user2.ToString(), new DateTimeOffset(DateTime.Now.AddMinutes(5)));

            #endregion

            return res.Clone();
        }

        /// <summary>
        /// Walks forward from the day after the last closed day. It stops at the first day that has
        /// activities, or at the first working weekday without a holiday or vacation record.
        /// Example: last closed Friday, weekend non-working, no activities gives Monday.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public DaySummaryDto GetFirstOpenDay(Guid? user = null)
        {
            DaySummaryDto res = GetLastClosedDay(user);
            var lastClosed = res.Day;
            do
            {
                res.Day = res.Day.AddDays(1);
                // The known last closed day is passed, which saves a recursive
                // GetLastClosedDay lookup.
                if (GetDaySummary(res.Day, res.Owner, false, false, lastClosed).HasActivities)
                {
                    break;
                }
                var calendar = CalendarDao.FindByDate(res.Day);
                if (IsWorkingDay(res.Day) && (calendar == null || (calendar.IsHoliday <= 0 && calendar.IsVacation <= 0)))
                {
                    break;
                }
            } while (true);
            return res;
        }

        /// <summary>
        /// Caches by exact ticks and user for two minutes. A true bypasscache skips the cache read
        /// but still stores the freshly built waypoints.
        /// </summary>
        public WayPointCollection GetDaySummaryWaypoints(DateTime dateTime, Guid userid, bool detail, bool bypasscache)
        {
            var key = $"@@CSW_{dateTime.Ticks}_{userid}";
            WayPointCollection res = null;
            if (!bypasscache)
            {
                res = CacheService.Get<WayPointCollection>(key);
            }
            if (res == null)
            {
                var inp = new DaySummaryContextDto(dateTime, userid, detail);
                inp.UserId = userid;
                inp.CurrentDate = dateTime;
                DaySummaryWaypointActionChain.Process(ref inp);

                res = inp.WayPoints;

                CacheService.Add(res, key, new DateTimeOffset(DateTime.Now.AddMinutes(2)));
            }
            return res;
        }
        
        /// <summary>
        /// The cache key uses the exact ticks of dateTime, so the same date with a different time
        /// of day is a separate entry. Passing lastClosedDay skips the GetLastClosedDay lookup.
        /// Without it, that lookup goes through the five-minute cache.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public DaySummaryDto GetDaySummary(DateTime dateTime, Guid userid, bool detail, bool bypasscache, DateTime? lastClosedDay = null)
        {
            var key = $"@@CS_{dateTime.Ticks}_{userid}";
            DaySummaryDto res = null;
            if (!bypasscache)
            {
                res = CacheService.Get<DaySummaryDto>(key);
            }
            if (res == null)
            {
                var inp = new DaySummaryContextDto(dateTime, userid, detail);
                inp.UserId = userid;
                inp.CurrentDate = dateTime;
                if (!lastClosedDay.HasValue)
                {
                    inp.LastClosedDay = GetLastClosedDay(userid).Day;
                }
                else
                {
                    inp.LastClosedDay = lastClosedDay.Value;
                }
                DaySummaryActionChain.Process(ref inp);

                res = inp.Summary;

                CacheService.Add(res, key, new DateTimeOffset(DateTime.Now.AddMinutes(2)));
            }
            return res;
        }

        [Transaction(ReadOnly = true)]
        public bool IsWorkingDay(DateTime date)
        {
            return IsWorkingDay(date.DayOfWeek);
        }

        [Transaction(ReadOnly = true)]
        public bool IsWorkingDay(DayOfWeek dayOfWeek)
        {
            // A weekday is a working day unless it is listed in the configured NotWorkingDays.
            bool res = !CalendarSettings.Settings.NotWorkingDays.Contains(dayOfWeek);

            return res;
        }

        public IList<DayOfWeek> ListNonWorkingDays()
        {
            return CalendarSettings.Settings.NotWorkingDays;
        }

        /// <summary>
        /// Defaults to the range from today to one year ahead. It returns at most one HolidayDto
        /// per date: the first calendar record on that date flagged as a holiday or vacation.
        /// </summary>
        public IList<HolidayDto> ListHolidays(DateTime? from = null, DateTime? to = null)
        {
            DateTime d1 = from ?? DateTime.Today;
            DateTime d2 = to ?? DateTime.Today.AddYears(1);

            var result = new List<HolidayDto>();
            IList<Calendar> calendars = CalendarDao.FindByDateRange(d1, d2);
            for (DateTime d = d1; d <= d2; d = d.AddDays(1))
            {
                var calendar = calendars.FirstOrDefault(x => x.Date == d && (x.IsHoliday > 0 || x.IsVacation > 0));
                if (calendar != null)
                {
                    result.Add(calendar.CreateHolidayDto());
                }
            }
            return result;
        }

        public DayOfWeek? FirstWorkingDay()
        {
            var meta = ListNonWorkingDays()?.ToList();
            // for the default calendar we take the next day after the last non-working day, for the weekly durations that is sunday.
            if (meta == null || meta.Count == 0)
            {
                return null;
            }

            // Example: with Saturday (6) and Sunday (0) as non-working days, the max is 6. That
            // gives 7, which wraps to 0 (Sunday); Sunday is non-working, so the loop steps to
            // Monday (1).
            int xId = meta.Max(x=> (int)x) + 1;

            if(xId > 6) xId = 0;

            while (meta.Contains((DayOfWeek)xId)) xId++;

            return (DayOfWeek)xId;
        }

        #endregion

        public CalendarSettings Settings { get { return CalendarSettings.Settings; } }
        
        public IList<OrderedKeyNameWithMetaDto> CalendarDetailDataTypes()
        {
            return CalendarDetailActionChain.CalendarDetailDataTypes();
        }
        
        /// <summary>
        /// Null dataTypeKeys results in an empty key list. Chain results are merged by date: the
        /// first entry for a date is kept, and each later entry for that date adds only its first
        /// Details element.
        /// </summary>
        public CalendarDetailDto CalendarDetail(DateTime dateFrom, DateTime dateTo, IList<string> dataTypeKeys, Guid? user = null)
        {
            var cdt = new CalendarDetailDto();
            var keys = new List<KeyTypedValueDto>();
            if (dataTypeKeys != null)
            {
                foreach (var key in dataTypeKeys) keys.Add(new KeyTypedValueDto {Key = key});
            }

            var user2 = user ?? SecurityService.CurrentUser.Id;

            var inp = new CalendarDetailContextDto(dateFrom, dateTo, keys, user2);

            CalendarDetailActionChain.Process(ref inp);
            foreach (var dayDetail in inp.Result)
            {
                var exist = cdt.Days.FirstOrDefault(x => x.Date == dayDetail.Date);
                if (exist != null)
                {
                    exist.Details.Add(dayDetail.Details[0]);
                }
                else
                {
                    cdt.Days.Add(dayDetail);
                }
            }
            return cdt;
        }

        public bool IsHoliday(DateTime date)
        {
            var cdate = CalendarDao.FindByDate(date);

            // A date counts as a holiday when its calendar record has a positive holiday or
            // vacation flag. Dates without a record are not holidays.
            return cdate != null && (cdate.IsHoliday > 0 || cdate.IsVacation > 0);
        }
    }
}
