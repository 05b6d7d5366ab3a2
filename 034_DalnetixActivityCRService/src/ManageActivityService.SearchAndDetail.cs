
/*
 * Searches activities and builds per-day, per-owner schedule cards from them; deletes activities;
 * and builds activity detail DTOs. SearchByActivity runs one paged DAO query when no subject is
 * given. Otherwise it runs five branch queries, each with its own offset, then merges, sorts and
 * pages them in memory. It then expands each activity across the days it covers within the search
 * range. DeleteActivity checks closure and validation, then marks the activity and its targets
 * deleted and publishes a change message once the transaction completes. The detail methods start
 * from CreateDto and, unless getSimple is set, add type details, state-machine state, available
 * actions, targets and attachments; the bulk method reuses the private overload for each loaded
 * activity.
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
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.DirectSales.Contract;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.ET;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;

using Microsoft.Extensions.Logging;

using Spring.Context.Support;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Dalnetix.ActivityCR.Service;

public partial class ManageActivityService : IManageActivityService
{
    /// <summary>
    /// Counts are taken per day-card entry, not per activity: an activity spanning three shown days
    /// adds three to its counter. nofpact counts Person activities, nofiact counts User activities
    /// and nofuact counts all other types. sdays maps (day, owner) to a card that collects every
    /// activity entry for that owner on that day.
    /// </summary>
    private void SearchByActivity(ActivitySearchFilterDto search, ActivityPagingInfoDto pi, SortingInfoDto si, UserDto user, out int totalitems, out int nofpact, out int nofiact, out int nofuact, out Dictionary<ScheduleDaySimpleKey, ScheduleDaySimpleDto> sdays)
    {
        PagedDataDto<Activity> data = null;
        nofpact = 0;
        nofiact = 0;
        nofuact = 0;

        // Null when the sys-info entry is absent; it is passed to the four person and institution
        // branches but not to the user branch.
        var collate = Common.Service.Contract.ET.SysInfoTable.SEARCH_COLLATE?.Value;
        // Without a subject name or id, a single query does the filtering, sorting and paging in
        // the database.
        if (String.IsNullOrEmpty(search.SubjectName) && !search.SubjectId.HasValue)
        {
            data = ActivityDao.SearchWithPaging(search.DateFrom, search.DateTo, search.Owners, search.Types, search.TypesKeys, search.OpenOnly, pi.PageIndex, pi.PageSize, si.SortingColumn, si.SortDirection);
        }
        else//uses union all instead of 'union' to get better response time
        {
            //person activity
            pi.OffsetGetter = () => pi.PersonActOffset;
            PagedDataDto<Activity> data2 = ActivityDao.SearchPersonActWithPaging(search.SubjectId, search.SubjectName, search.DateFrom, search.DateTo,
                                                                                 search.Owners, search.Types, search.TypesKeys, pi, si, collate);
            //person multi activity              
            pi.OffsetGetter = () => pi.PersonMultiActOffset;
            PagedDataDto<Activity> data5 = ActivityDao.SearchPersonMultiActWithPaging(search.SubjectId, search.SubjectName, search.DateFrom, search.DateTo,
                                                                                      search.Owners, search.Types, search.TypesKeys, pi, si, collate);
            //institution activity          
            pi.OffsetGetter = () => pi.InstitutionActOffset;
            PagedDataDto<Activity> data3 = ActivityDao.SearchInstitutionActWithPaging(search.SubjectId, search.SubjectName, search.DateFrom, search.DateTo,
                                                                                      search.Owners, search.Types, search.TypesKeys, pi, si, collate);
            //institution multi activity            
            pi.OffsetGetter = () => pi.InstitutionMultiActOffset;
            PagedDataDto<Activity> data4 = ActivityDao.SearchInstitutionMultiActWithPaging(search.SubjectId, search.SubjectName, search.DateFrom, search.DateTo,
                                                                                           search.Owners, search.Types, search.TypesKeys, pi, si, collate);
            //user activity
            pi.OffsetGetter = () => pi.UserActOffset;
            PagedDataDto<Activity> data6 = ActivityDao.SearchUserActWithPaging(search.SubjectId, search.SubjectName, search.DateFrom, search.DateTo,
                                                            search.Owners, search.Types, search.TypesKeys, pi, si);

            List<Activity> acts = new List<Activity>();
            acts.AddRange(data2.CurrentData);
            acts.AddRange(data5.CurrentData);
            acts.AddRange(data3.CurrentData);
            acts.AddRange(data4.CurrentData);
            acts.AddRange(data6.CurrentData);
            // The total adds the person, person multi, institution, institution multi and user
            // branch totals.
            data = new PagedDataDto<Activity>(data2.TotalItems + data5.TotalItems + data3.TotalItems + data4.TotalItems + data6.TotalItems);
            // Only DateFrom and TimeStart decide the order, whatever si.SortingColumn says; LINQ
            // ordering is stable, so ties keep the branch order person, person multi, institution,
            // institution multi, user.
            IOrderedEnumerable<Activity> oacts = si.SortDirection == SortDirection.Ascending ? acts.OrderBy(x => x.DateFrom).ThenBy(x => x.TimeStart) : acts.OrderByDescending(x => x.DateFrom).ThenByDescending(x => x.TimeStart);
            // Paging runs over the merged list: PageIndex 2 with PageSize 10 skips 20 and takes
            // 10, and a PageSize of 0 or less returns everything.
            data.CurrentData = pi.PageSize > 0 ? oacts.Skip(pi.PageIndex * pi.PageSize).Take(pi.PageSize) : oacts;
        }

        //dictionary holds information about day cards
        sdays = new Dictionary<ScheduleDaySimpleKey, ScheduleDaySimpleDto>();
        foreach (Activity e in data.CurrentData)
        {
            DateTime dfrom = e.DateFrom.Date;
            DateTime dto = e.DateTo.Date;
            // The card range is clipped to the search window: an activity covering days d to d+4
            // with search DateTo on d+2 yields cards for d, d+1 and d+2 only.
            if (search.DateTo != null && (search.DateTo.Value.Date) < e.DateTo.Date)
                dto = search.DateTo.Value.Date.ToUtcDate();
            // The start is moved up only when the search start falls inside the activity's
            // possibly clipped span, so dfrom never passes dto because of this step.
            if (search.DateFrom != null && (search.DateFrom.Value.Date) > dfrom && (search.DateFrom.Value.Date) <= dto)
                dfrom = search.DateFrom.Value.Date.ToUtcDate();

            while (dfrom <= dto)
            {
                // This fresh card is discarded when a card for the same day and owner already
                // exists.
                ScheduleDaySimpleDto sday = new ScheduleDaySimpleDto();
                sday.IsClosed = true;
                sday.Activities = new List<ActivitySimpleDto>();
                // A new simple DTO is created for every day, so each day card holds its own copy
                // of the activity.
                ActivitySimpleDto act = e.CreateSimpleDto();
                // Other users' activities and closed activities are shown as previews.
                act.ShowPreview = act.IsClosed || act.OwnerId != user.Id;
                ScheduleDaySimpleKey key = new ScheduleDaySimpleKey(dfrom, act.OwnerId);
                // IsCompleted and IsClosed come only from the first activity that creates the
                // card; IsClosed reduces to act.IsClosed because it starts true.
                if (sdays.ContainsKey(key))
                {
                    sday = sdays[key];
                }
                else
                {
                    sday.Day = dfrom;
                    sday.IsCompleted = act.IsCompleted;
                    sday.IsClosed = sday.IsClosed && act.IsClosed;
                    sday.Owner = act.OwnerId;
                    sdays[key] = sday;
                }
                
                // A contact report counts only if at least one result is still active.
                act.HasContactReport = e.Results.Count > 0 && e.Results.Any(x => x.Flag == ObjectState.Active);                
                // Linear lookup; an unknown type leaves acttd null, and then CanHaveCR is true
                // only when a report already exists.
                ActivityTypeDetailDto acttd =  ActivityTypeDetails.ET.FirstOrDefault(x => x.Id == act.ActivityTypeId);

                if (acttd != null)
                {
                    act.CanHaveCR = acttd.CanHaveCr || act.HasContactReport;
                }
                else
                {
                    act.CanHaveCR = act.HasContactReport;
                }


                if (act.Type == ActivityType.MultiTarget)
                {
                    // Only active targets are copied for multi-target activities.
                    act.Targets = e.Targets.Where(x => x.Flag == ObjectState.Active).Select(ActivityExt.CreateDto).ToList();
                }
                
                // The state-machine state is filled in only for types flagged UsedInStateMachine;
                // it stays unset when GetCurrentState returns null.
                if (acttd != null && acttd.UsedInStateMachine)
                {

                    var vfs = GetCurrentState(e);
                    if (vfs is not null)
                    {
                        act.FSMState = vfs.CreateStateDto();
                    }                    
                }
                
                switch (act.Type)
                {
                    case ActivityType.Person:
                    {
                        nofpact++;
                        break;                        
                    }
                    case ActivityType.User:
                    {
                        nofiact++;
                        break;                        
                    }
                    default:
                    {
                        nofuact++;
                        break;
                    }
                }

                if(act.RepId != null)
                    act.RepName = ManageOrgStructureService.GetEmployee(act.RepId, act.DateFrom).PrintName;

                DateFormater.Format(act);
                sday.Activities.Add(act);
                dfrom = dfrom.AddDays(1);
            }
        }

        // The total comes from the query totals, not from the number of day cards or entries built
        // above.
        totalitems = data.TotalItems;

    }

    /// <summary>
    /// Runs in a transaction. A missing id throws. A closed activity returns Fail with a localized
    /// message naming its type and start date, and validation is not run. Validation uses the
    /// "DeleteActivity" rule set only if it is defined, and otherwise counts as OK. Only the OK
    /// path changes data; the Warning and Fail paths return the resolved messages.
    /// </summary>
    [Transaction]
    public OperationResultDto DeleteActivity(Guid id)
    {
        OperationResultDto result = new OperationResultDto();
        Activity item = ActivityDao.Find(id);
        // Taken once, so the targets and the activity get the same change date.
        var now = DateTime.Now.ToUtcKind();

        if (item == null)
        {
            throw new ApplicationException(SR.ExActivityNotFound);
        }
        if (item.Closed != CloseType.NotClosed) {
            result.Result = OperationResultDto.OpResult.Fail;
            result.ErrorMessages = new List<string>();
            result.ErrorMessages.Add(String.Format(Resource.Localize(() => Dalnetix.Resources.SR.Messages.error_activityClosed), item.ActivityType.Name, item.DateFrom.ToShortDateString()));
            return result;
        }

        ValidationResultsDto vres = null;

        ActivityDto dto = item.CreateDto();
        if (ValidationService.IsValidationDefined("DeleteActivity"))
        {
            vres = ValidationService.Validate(dto, "DeleteActivity");
        }
        else
        {
            vres = new ValidationResultsDto(ValidationResult.OK);
        }
        if (vres.Result == ValidationResult.OK)
        {
            if (item.Results.Count > 0)
            {
                foreach (StdQnrResult vresult in item.Results)
                {
                    // Each result is removed through ActivityPersistanceHelper before the activity
                    // itself is flagged.
                    ActivityPersistanceHelper.DeleteResult(vresult);
                }
            }
            if (item.Targets.Any())
            {
                foreach (var v in item.Targets)
                {
                    v.Flag = ObjectState.Deleted;
                    v.Changedate = now;
                }
            }

            item.Changedate = now;
            item.Flag = ObjectState.Deleted;
            // The activity is saved with Flag Deleted instead of being removed.
            ActivityDao.Save(item);
            //here publish if transaction commit
            if (item.Id != Guid.Empty)
            {
                // Publishing is deferred to transaction completion, so listeners hear of the
                // delete only after it is committed.
                MessageBusManager.Bus.PublishWhenTransactionCompletes(new ActivityChangedMessage(item.Owner.Id, item.Id, item.DateFrom, item.DateTo));
            }
            result.Result = OperationResultDto.OpResult.OK;
        }
        else if (vres.Result == ValidationResult.Warning)
        {
            result.ErrorMessages = new List<string>();
            // The empty list created on the line above is replaced right away by the resolved
            // warning texts.
            result.ErrorMessages = vres.Errors.GetResolvedErrors("warning", ContextRegistry.GetContext()).OfType<string>().ToList();
            result.Result = OperationResultDto.OpResult.Warning;
        }
        else
        {
            result.ErrorMessages = new List<string>();
            result.ErrorMessages = vres.Errors.GetResolvedErrors("error", ContextRegistry.GetContext()).OfType<string>().ToList();
            result.Result = OperationResultDto.OpResult.Fail;
        }

        return result;

    }

    [Transaction]
    public async Task<List<ActivityDto>> GetBulkActivityDetailAsync(List<Guid> ids, bool getSimple = false, CancellationToken ct = default)
    {
        if (!getSimple)
        {
            SecurityService.ThrowIfNotAuthenticated();
        }
        
        var acts = ActivityDao.Query(true).Where(a => ids.Contains(a.Id)).ToList();
        List<ActivityDto> res = new List<ActivityDto>();
        
        foreach (var act in acts)
        {
            res.Add(await GetActivityDetailAsync(act, getSimple, ct)
                .ConfigureAwait(false));
        }

        return res;
    }
    
    /// <summary>
    /// Gets result with related activity detail. Some data in activity dto can be missing (for now)
    /// </summary>
    public (QuestionaireDto, ActivityDto) GetResultWithActivityDetailSimple(Guid actid, Guid resultid)
    {
        // Throws when the activity is missing, but returns (null, null) when the result id is
        // unknown or that result is no longer active.
        Activity item = ActivityDao.Find(actid);
        if (item == null)
        {
            throw new ApplicationException(SR.ExActivityNotFound);
        }
        StdQnrResult result = item.Results.FirstOrDefault(x => x.Id == resultid && x.Flag == ObjectState.Active);
        if (result == null)
        {
            return (null, null);
        }

        // Questions and attachments come from Result.GetResult for the activity and are copied
        // onto the DTO built from the chosen result.
        QuestionaireDto res = Result.GetResult(item, null, false, false, true, true, "", true);
        QuestionaireDto r = result.CreateDto();        
        r.Attachments = res.Attachments;
        r.Questions = res.Questions;        

        foreach (var q in r.Questions)
        {
            // Unanswered answers are dropped from every question.
            q.Answers = q.Answers.Where(QnrHelper.IsAnswered).ToList();
        }

        var actd = item.CreateDto();
        var actdetail = ActivityTypeDetails.ET[actd.ActivityTypeId];
        actd.ActivityTypeDetail = actdetail;
        actd.ContactInformation = item.CreateContactInfo();
        if (actdetail != null)
        {
            if (actdetail.IsMultiTarget)
            {
                // Targets are filled only for multi-target types and only when the type detail was
                // found.
                actd.Targets = item.Targets.AddActiveFlag().Select(ActivityExt.CreateDto).ToList();
            }
        }
        
        return (r, actd);
    }
    
    [Transaction]
    public async Task<ActivityDto> GetActivityDetailAsync(Guid id, bool getSimple = false, CancellationToken ct = default)
    {
        if (!getSimple)
        {
            SecurityService.ThrowIfNotAuthenticated();
        }
        
        Activity act = await ActivityDao.FindAsync(id, cancellationToken: ct).ConfigureAwait(false);
        
        if (act == null)
        {
            return null;
        }

        return await GetActivityDetailAsync(act, getSimple, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// With getSimple the bare CreateDto output is returned, with no type detail, state, targets or
    /// attachments.
    /// </summary>
    private async Task<ActivityDto> GetActivityDetailAsync(Activity act, bool getSimple = false,
        CancellationToken ct = default)
    {
        ActivityDto res = act.CreateDto();
        if (getSimple)
        {
            return res;
        }

        ActivityTypeDetailDto acttd = ActivityTypeDetails.ET[res.ActivityTypeId];
        res.ActivityTypeDetail = acttd;
        res.ContactInformation = act.CreateContactInfo();
        
        // Tells GetActivityStateImpl whether the state machine applies; AvailableActions is still
        // unset when it is false.
        bool sm = false;

        if (acttd != null)
        {
            if (acttd.UsedInStateMachine)
            {
                sm = true;
                var vfs = GetCurrentState(act);
                if (vfs is not null)
                {
                    res.FSMState = vfs.CreateStateDto();
                }
                // Available actions are computed from the DTO after its FSM state has been set.
                res.AvailableActions = await GetAvailableActionsAsync(res, ct).ConfigureAwait(false);
            }           
            if (acttd.IsMultiTarget)
            {
                res.Targets = act.Targets.AddActiveFlag().Select(ActivityExt.CreateDto).ToList();
            }
        }

        // HasContactReport and CanHaveCR are taken from the computed state, not from the
        // activity's results directly.
        res.State = GetActivityStateImpl(act, sm, res.AvailableActions);
        res.HasContactReport = res.State.HasResult;
        res.CanHaveCR = res.State.CanHaveCR;

        if(res.HasContactReport)
        {
            // Attachments are loaded only when a contact report exists; the last argument is the
            // negation of State.CanEdit.
            QuestionaireDto r = Result.GetResult(act, null, false, false, true, false, "", !res.State.CanEdit);
            res.Attachments = r.Attachments;
        }

        return res;
    }
}
