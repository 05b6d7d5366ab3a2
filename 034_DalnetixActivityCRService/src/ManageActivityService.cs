/*
 * Searches a user's activities and groups them into schedule days, one per date and owner, for a
 * paged planner view. SearchActivityByScheduleDay checks its arguments and authentication and
 * moves the filter's start date forward to the user's data restriction date. It then hands off to
 * SearchByActivity or to SearchByCalendarActivity, which fill the day dictionary and per-type
 * counters through out parameters. SearchByCalendarActivity runs either one paged DAO query or,
 * when a subject is given, five subject-specific queries whose rows are merged, sorted and paged
 * in memory. It then enriches each activity with contact report flags, state machine state,
 * targets and the rep's name. Dependencies are injected as settable properties, and the activity
 * state model is cached under a fixed key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.ActivityCR.Service.Settings;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using System.ComponentModel;
using Welvolor.Notification;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.Notification;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Validation.Service.Contract;
using NetTopologySuite.Geometries;
using NetTopologySuite;
using NHibernate.Proxy;
using Serilog;
using Dalnetix.Templates;
using PRIVONOR.Core.Messaging;
using Welvolor.StateMachine;
using Dalnetix.ActivityCR.Service.StateMachine;
using System.Data;
using PRIVONOR.Proxy;
using Spring.Transaction.Interceptor;
using Spring.Util;

namespace Dalnetix.ActivityCR.Service
{
    public partial class ManageActivityService : IManageActivityService
    {
        /// <summary>
        /// Collaborating services and the DAOs below are set from outside through these properties;
        /// the methods here assume they are already populated.
        /// </summary>
        public ISecurityService SecurityService { get; set; }
        public IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }
        public IValidationService ValidationService { get; set; }
        public IManageCLMService CLMService { get; set; }
        public IInstitutionSearchService InstitutionSearch { get; set; }
        public IPersonSearchService PersonSearch { get; set; }
        public ICalendarService CalendarService { get; set; }
        public IManageOrgStructureService ManageOrgStructureService { get; set; }
        public IManageContactDetailService ManageContactDetailService { get; set; }
        public IMessageBusManager MessageBusManager { get; set; }

        public IActivityDao ActivityDao { get; set; }
        public ICalendarActivityDao CalendarActivityDao { get; set; }
        public IActivityTypeDetailDao ActivityTypeDetailDao { get; set; }
        public IInstitutionDao InstitutionDao { get; set; }
        public IPersonDao PersonDao { get; set; }
        public IWorkplaceDao WorkplaceDao { get; set; }
        public IUserDao UserDao { get; set; }
        public IOrgUnitDao OrgUnitDao { get; set; }
        public IPeriodDao PeriodDao { get; set; }
        public IQuestionaireDao QuestionaireDao { get; set; }
        public IDao<StdQnrResult> QnrResultDao { get; set; }
        public IPersonNoteDao PersonNoteDao { get; set; }
        public IInstitutionNoteDao InstitutionNoteDao { get; set; }
        public virtual IActivityStateDao ActivityStateDao { get; set; }
        public IActivityAttachmentDao ActivityAttachmentDao { get; set; }
        public IActivityFileDao ActivityFileDao { get; set; }
        public IDao<CLMPresentation> CLMPresentationDao { get; set; }
        public IActivityTargetDao ActivityTargetDao { get; set; }
        public IPersonAttachmentDao PersonAttachmentDao { get; set; }
        public IBinaryDataDao BinaryDataDao { get; set; }

        /// <summary>
        /// Service result provider
        /// </summary>
        public IResultProvider Result { get; set; }
        
        /// <summary>
        /// Date formater
        /// </summary>
        public ActivityDateFormater DateFormater { get { return m_formater; } }

        public Dictionary<string, string> CRQuestionDefaultValues { get; set; }
        public ISettingsProvider<GeneralSettings> GeneralSettingsProvider { get; set; }
        public PlannerSettingsProvider PlannerSettingsProvider { get; set; }
        public ActivityLogHelper ActivityLogHelper { get; set; }

        

        public virtual IActivityPersistanceHelper ActivityPersistanceHelper { get; set; }

        /// <summary>
        /// Reads the provider's current settings on every access rather than holding a copy.
        /// </summary>
        public PlannerSettingsDto PlannerSettings => PlannerSettingsProvider.Settings;

        /// <summary>
        /// Cache service
        /// </summary>
        public ICacheService CacheService { get; set; }

        /// <summary>
        /// User cache service
        /// </summary>
        public ICacheService UserCacheService { get; set; }

        /// <summary>
        /// User scope factory
        /// </summary>
        public IUserScopeFactory UserScopeFactory { get; set; }

        /// <summary>
        /// CLM sharing services
        /// </summary>
        public ICLMShareService CLMShareService { get; set; }

        /// <summary>
        /// Resolver
        /// </summary>
        public virtual IResolver Resolver { get; set; }

        /// <summary>
        /// Resolved from Resolver on every access, so Resolver must be set before this property is
        /// used.
        /// </summary>
        public IFileManagerService FileManagerService => Resolver.Resolve<IFileManagerService>();

        /// <summary>
        /// Returns Activities Resolver
        /// </summary>
        public virtual IResolver ActivityServiceResolver { get; set; }

        public IProcessFactory ProcessFactory { get; set; }

        public IStateMachine StateMachine { get; set; }

        public IStateModel StateModel
        {
            get
            {
                // On a cache miss the persisted model for the activity states group is loaded and
                // added under the same key, so later calls reuse it until the cache drops it.
                var sm = CacheService.Get<IStateModel>("Activity_StateMachine");

                if (sm == null)
                {
                    sm = ModelPersistence.GetPersisted(ActivityStates.ET.GroupKey);
                    CacheService.Add(sm, "Activity_StateMachine");
                }

                return sm;
            }
        }

        public IProcessPersistenceSupport ProcessPersistence { get; set; }

        public IStateModelPersistenceSupport ModelPersistence { get; set; }

        #region Get data user
        // Public methods
        // ==================================================================================

        /// <summary>
        /// Searches Activity data by day, as opposed to simple search by activity.
        /// Returns a data set where all activities are grouped by day and sorted by criteria defined in filter
        /// </summary>
        /// <param name="search">Activity search filter</param>
        /// <param name="pi">Paging info</param>
        /// <param name="si">Sorting info</param>
        /// <param name="loadcustomprofile">Load RTE custom profile</param>
        /// <returns>A collection of day objects with the total item count</returns>
        [Transaction(ReadOnly = true)]
        public ActivityPagedDataDto<ScheduleDaySimpleDto> SearchActivityByScheduleDay(ActivitySearchFilterDto search, ActivityPagingInfoDto pi, SortingInfoDto si, bool loadcustomprofile = false)
        {
            AssertUtils.ArgumentNotNull(search, "filter");
            AssertUtils.ArgumentNotNull(pi, "paging");
            AssertUtils.ArgumentNotNull(si, "sorting");

            // Fails before any data is read, so CurrentUser is available to the rest of the
            // method.
            SecurityService.ThrowIfNotAuthenticated();

            // Neplanner užívatelia (ak tento parameter vobec existuje) vidia planner data iba od aktualneho dna
            {
                // The restriction date is looked up for the filtered owner, or for the current
                // user when no owner is set. If DateFrom is unset or earlier, it is replaced. A
                // restriction on day 10 with a filter starting on day 5 makes the search start on
                // day 10. The caller's filter object is changed in place.
                var res = SecurityService.GetDataRestrictionDate(search.Owner ?? SecurityService.CurrentUser.Id);
                if (res != null &&
                    (!search.DateFrom.HasValue || res > search.DateFrom.Value))
                {
                    search.DateFrom = res.Value;
                }
            }

            int nofpact, totalitems, nofiact, nofuact;
            Dictionary<ScheduleDaySimpleKey, ScheduleDaySimpleDto> sdays;
            // Both branches set the total, the three per-type counters and the day dictionary.
            // NormalizeMultiday chooses which one runs.
            if (!search.NormalizeMultiday)
                SearchByCalendarActivity(search, pi, si, SecurityService.CurrentUser, out totalitems, out nofpact, out nofiact, out nofuact, out sdays);
            else
                SearchByActivity(search, pi, si, SecurityService.CurrentUser, out totalitems, out nofpact, out nofiact, out nofuact, out sdays);

            // Days are returned in the dictionary's enumeration order. The per-type counts cover
            // only the activities returned on this page.
            var result = new ActivityPagedDataDto<ScheduleDaySimpleDto>(sdays.Values, totalitems);
            result.InstitutionActivityCount = nofiact;
            result.PersonActivityCount = nofpact;
            result.UserActivityCount = nofuact;

            var cpid = PlannerSettingsProvider.Settings?.CustomProfileId;

            // The custom profile is loaded only when the caller asks for it and the planner
            // settings hold a non-empty profile id.
            if (loadcustomprofile && cpid.HasValue && cpid != Guid.Empty)
            {
                foreach (var item in sdays.Keys)
                {
                    foreach (var actitem in sdays[item].Activities)
                    {
                        // One value lookup per activity, keyed by its subject. The first returned
                        // value is used, or null when none exists.
                        actitem.CustomProfileValue = MaintainDynamicValuesService.GetValue(cpid, actitem.SubjectId, null).FirstOrDefault()?.Value;
                    }
                }
            }
            return result;
        }
        #endregion
        #region SearchPart1
        /// <summary>
        /// Fills sdays with one entry per date and owner and counts the page's activities by type.
        /// totalitems comes from the DAO totals, not from the rows grouped here.
        /// </summary>
        private void SearchByCalendarActivity(ActivitySearchFilterDto search, ActivityPagingInfoDto pi, SortingInfoDto si, UserDto user, out int totalitems, out int nofpact, out int nofiact, out int nofuact, out Dictionary<ScheduleDaySimpleKey, ScheduleDaySimpleDto> sdays)
        {
            PagedDataDto<CalendarActivity> cacts = null;
            nofpact = nofiact = nofuact = 0;

            // kontrola, ci vyhladavat hlboke
            var coll = SysInfoTable.SEARCH_COLLATE == null ? null : SysInfoTable.SEARCH_COLLATE.Value;

            // Without a subject filter a single paged query is used, and only this path applies
            // OpenOnly.
            if (String.IsNullOrEmpty(search.SubjectName) && search.SubjectId == null)
            {
                cacts = CalendarActivityDao.SearchWithPaging(search.DateFrom, search.DateTo, search.Owners, search.Types, search.TypesKeys, search.OpenOnly, search.HasCR,
                    pi.PageIndex, pi.PageSize, si.SortingColumn, si.SortDirection);
            }
            else
            {
                // Malo by sa zjednotit pagovanie s vyhladavanim v ostanych tryedach, aby sa dal pouzit
                // jeden paging info objekt na celu aplikaciu
                pi.OffsetGetter = () => pi.PersonActOffset;  // wrong place - inverze zavislosti
                // Each subject query reads its paging offset through pi.OffsetGetter, so the
                // getter is pointed at the matching per-category offset right before each call.
                // Moving these assignments would give a query another category's offset.
                var cacts1 = CalendarActivityDao.SearchPersonActWithPaging(search.SubjectId, search.SubjectName, search.DateFrom, search.DateTo, search.Owners, search.Types, search.TypesKeys, search.HasCR, pi, si, coll);
                pi.OffsetGetter = () => pi.PersonMultiActOffset;
                var cacts2 = CalendarActivityDao.SearchPersonMultiActWithPaging(search.SubjectId, search.SubjectName, search.DateFrom, search.DateTo, search.Owners, search.Types, search.TypesKeys, pi, si, coll);

                pi.OffsetGetter = () => pi.InstitutionActOffset;
                var cacts3 = CalendarActivityDao.SearchInstitutionActWithPaging(search.SubjectId, search.SubjectName, search.DateFrom, search.DateTo, search.Owners, search.Types, search.TypesKeys, search.HasCR, pi, si, coll);
                pi.OffsetGetter = () => pi.InstitutionMultiActOffset;
                var cacts4 = CalendarActivityDao.SearchInstitutionMultiActWithPaging(search.SubjectId, search.SubjectName, search.DateFrom, search.DateTo, search.Owners, search.Types, search.TypesKeys, pi, si, coll);

                pi.OffsetGetter = () => pi.UserActOffset;
                var cacts5 = CalendarActivityDao.SearchUserActWithPaging(search.SubjectId, search.SubjectName, search.DateFrom, search.DateTo, search.Owners, search.Types, search.TypesKeys, pi, si);

                var cacts_joined = new List<CalendarActivity>();
                cacts_joined.AddRange(cacts1.CurrentData);
                cacts_joined.AddRange(cacts2.CurrentData);
                cacts_joined.AddRange(cacts3.CurrentData);
                cacts_joined.AddRange(cacts4.CurrentData);
                cacts_joined.AddRange(cacts5.CurrentData);

                // The total adds only the person, institution and user activity queries. The two
                // multi-activity queries contribute rows but not to this count.
                cacts = new PagedDataDto<CalendarActivity>(cacts1.TotalItems + cacts3.TotalItems + cacts5.TotalItems);
                // Merged rows are ordered by DateFrom, then TimeStart, in the requested direction.
                // SortingColumn is not used on this path.
                var ordered = si.SortDirection == SortDirection.Ascending
                    ? cacts_joined.OrderBy(x => x.DateFrom).ThenBy(x => x.TimeStart)
                    : cacts_joined.OrderByDescending(x => x.DateFrom).ThenByDescending(x => x.TimeStart);
                // The merged rows are paged again in memory: PageIndex 2 with PageSize 10 skips 20
                // and takes 10, and a PageSize of 0 or less keeps every row. The result is a
                // deferred query, so it is re-sorted each time CurrentData is enumerated.
                cacts.CurrentData = pi.PageSize > 0
                    ? ordered.Skip(pi.PageIndex * pi.PageSize).Take(pi.PageSize)
                    : ordered;
            }

            sdays = new Dictionary<ScheduleDaySimpleKey, ScheduleDaySimpleDto>();
            // Ids of the page's activities, used to find in a single query which of them already
            // own a questionnaire result.
            var actIds = cacts.CurrentData.Select(x => x.Id).ToList();

            var actsWithCR = QnrResultDao
                .Query(true)
                .Where(q => actIds.Contains(q.Owner.Id))
                .Select(q => q.Owner.Id)
                .Distinct().ToList();

            foreach (var item in cacts.CurrentData)
            {

                // A fresh day is built for every activity but kept only when no entry exists yet
                // for its key.
                var sday = new ScheduleDaySimpleDto();
                sday.IsClosed = true;
                sday.Activities = new List<ActivitySimpleDto>();
                var act = item.CreateSimpleDto();

                // omogucuje otvorenie autorovi aktivity, ak je predvyplnená (aby nemohol odstránenú zmazať / naplninovať)
                act.ShowPreview = act.IsClosed || act.OwnerId != user.Id;

                // The key uses the date part and the owner, so activities of different owners on
                // the same date fall into separate days.
                var key = new ScheduleDaySimpleKey(item.Date.Date, item.Owner.Id);
                ScheduleDaySimpleDto tmp;
                // An existing day is reused as is. Its Day, IsCompleted and IsClosed stay as set
                // by the first activity that created it.
                if (sdays.TryGetValue(key, out tmp))
                {
                    sday = tmp;
                }
                else
                {
                    // Because IsClosed starts true, the AND leaves it equal to the first
                    // activity's IsClosed.
                    sday.Day = act.Date.Date;
                    sday.IsCompleted = act.IsCompleted;
                    sday.IsClosed &= act.IsClosed;
                    sday.Owner = item.Owner.Id;
                    sdays[key] = sday;
                }

                // Marked as having a contact report when a questionnaire result owned by this
                // activity was found above.
                act.HasContactReport = actsWithCR.Contains(act.Id);

                // The type detail comes from the cached enumeration table and may be null for an
                // unknown type id.
                var actTypeDetail = ActivityTypeDetails.ET.FirstOrDefault(x => x.Id == act.ActivityTypeId);
                var att = actTypeDetail?.CanHaveCr ?? false;
                // An activity that already has a report stays marked as able to have one, even if
                // its type does not allow it or has no detail.
                act.CanHaveCR = att || act.HasContactReport;

                // Only user activities get targets, and only targets flagged Active are included.
                if (act.Type == ActivityType.User)
                {
                    act.Targets = item.Targets.Where(x => x.Flag == ObjectState.Active).Select(x => x.CreateDto()).ToList();
                }
                // State is looked up only for types marked as used in the state machine. A null
                // state leaves FSMState unset.
                if (actTypeDetail != null && actTypeDetail.UsedInStateMachine)
                {
                    var state = GetCurrentState(item);
                    if (state != null)
                    {
                        act.FSMState = state.CreateStateDto();
                    }
                }
                // Any type other than person or institution is counted as a user activity.
                switch (act.Type)
                {
                    case ActivityType.Person:
                        nofpact++;
                        break;
                    case ActivityType.Institution:
                        nofiact++;
                        break;
                    default:
                        nofuact++;
                        break;
                }

                // The rep's print name is resolved as of the activity's DateFrom, with one lookup
                // per activity that has a rep.
                if (act.RepId != null)
                    act.RepName = ManageOrgStructureService.GetEmployee(act.RepId.Value, act.DateFrom).PrintName;

                // Formatting is applied to each activity before it is added to its day.
                DateFormater.Format(act);
                sday.Activities.Add(act);
            }

            // Taken from the paged result, meaning the DAO total on the single-query path or the
            // summed total from the subject queries.
            totalitems = cacts.TotalItems;
        }
        #endregion
    }
}
