/*
 * Builds activity detail view models for the mobile client and checks whether an activity's
 * subject has warehouse transactions, transfer orders or expense entries on the activity's start
 * date. Service and DAO dependencies are settable properties used without null checks, so they
 * must be assigned before the methods that need them run. Detail lookups first try the user cache
 * under "ActivityDetail_" plus the activity id. Misses are loaded from the activity service and
 * converted by the private overload, which fills subject fields by contact type, runs the Has
 * checks, formats the date, adds file and attachment data for system activities and caches the
 * model for five minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Domain;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.ExpenseDiary.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract.ET;
using Dalnetix.OrgStructure.Service.Contract;
using WebClient.Mobile.Models.Activity;

namespace WebClient.Mobile.Helper;

public class ActivityHelper
{
    public ICacheService UserCacheService { get; set; }
    public IManageActivityService ActivityService { get; set; }
    public IMaintainWarehouseService MaintainWarehouseService { get; set; }
    public IManageOrderService OrderService { get; set; }
    public IManageExpenseDiaryService ExpenseDiaryService { get; set; }
    public ISecurityService SecurityService { get; set; }
    public IManageOrgStructureService ManageOrgStructureService { get; set; }
    public IActivityFileDao ActivityFileDao { get; set; }
    public IActivityAttachmentDao ActivityAttachmentDao { get; set; }
    public IManageCLMService CLMService { get; set; }


    /// <summary>
    /// Results are the cached hits in actIds order followed by freshly loaded models in the order
    /// the service returns them, so the list need not follow actIds; a cached id listed twice
    /// appears twice.
    /// </summary>
    public async ValueTask<List<ActivityDetailAggregateModel>> GetBulkActivityDetailAsync(List<Guid> actIds, CancellationToken ct = default)
    {
        var res = actIds.Select(a => UserCacheService.Get<ActivityDetailAggregateModel>("ActivityDetail_" + a.ToString())).Where(x => x != null).ToList();

        // An id counts as missing when no cached model carries that activity id; all such ids are
        // fetched in one bulk call.
        var missingIds = actIds.Where(a => !res.Exists(m => m.Activity.Id == a)).ToList();
        var missingActDtos = await ActivityService.GetBulkActivityDetailAsync(missingIds, false, ct).ConfigureAwait(false);
        foreach (var act in missingActDtos)
        {
            // Each conversion also writes the model to the cache, so a later call finds it there.
            res.Add(await GetActivityDetailAsync(act, ct).ConfigureAwait(false));
        }
        return res;
    }

    public async ValueTask<ActivityDetailAggregateModel> GetActivityDetailAsync(Guid actid, CancellationToken ct = default)
    {
        // search in _cache
        var cacheActmodel = UserCacheService.Get<ActivityDetailAggregateModel>("ActivityDetail_" + actid.ToString());
        if (cacheActmodel != null)
            return cacheActmodel;
        else
        {
            var activityDto = await ActivityService.GetActivityDetailAsync(actid, false, ct).ConfigureAwait(false);
            return await GetActivityDetailAsync(activityDto, ct).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Shared by both public lookups; besides filling the model, it writes SubjectName and, when a
    /// rep is set, RepName and RepId back onto the passed ActivityDto, which the model keeps as its
    /// Activity. For example, an Outage activity with an institution becomes "institution", and one
    /// with neither person nor institution becomes "multi".
    /// </summary>
    private async ValueTask<ActivityDetailAggregateModel> GetActivityDetailAsync(ActivityDto res, CancellationToken ct = default)
    {
        var model = new ActivityDetailAggregateModel();
        model.Activity = res;
        model.AuthorId = res.OwnerId;
        model.AuthorName = res.OwnerName;

        // User and Outage activities are never treated as a person visit, even when a person
        // is attached.
        if (model.Activity.ContactInformation.Person != null && model.Activity.Type != ActivityType.User && model.Activity.Type != ActivityType.Outage)
        {
            // For persons, SubjectId is the contact information id, while the person's own id goes
            // to PersonId and drives the transaction and expense checks.
            model.SubjectId = model.Activity.ContactInformation.Id;
            model.SubjectName = model.Activity.ContactInformation.Person.PrintName;
            model.PersonId = model.Activity.ContactInformation.Person.Id;
            model.Type = "person";
            model.SubjectSortName = res.ContactInformation.Person.SortName;
            model.HasTransaction = this.HasTransaction(null, model.PersonId, model.AuthorId, model.Activity.DateFrom);
            model.HasExpense = this.HasExpense((Guid)model.PersonId, model.Activity.DateFrom, model.AuthorId);
        }
        else if (model.Activity.ContactInformation.Institution != null)
        {
            model.SubjectId = model.Activity.ContactInformation.Institution.Id;
            model.SubjectName = model.Activity.ContactInformation.Institution.PrintName;
            model.Type = "institution";
            // HasOrder is evaluated only for institution subjects, so person models keep its
            // default value.
            model.HasTransaction = this.HasTransaction(null, model.SubjectId, model.AuthorId, model.Activity.DateFrom);
            model.HasOrder = this.HasOrder((Guid)model.SubjectId, model.Activity.DateFrom, model.AuthorId);
            model.SubjectSortName = res.ContactInformation.Institution.SortName;
            model.HasExpense = this.HasExpense((Guid)model.SubjectId, model.Activity.DateFrom, model.AuthorId);
        }
        else if (model.Activity.Type == ActivityType.User)
        {
            model.Type = "user";
            // User activities read the person without a null check, so a User activity
            // with no person throws NullReferenceException.
            model.SubjectId = res.ContactInformation.Person.Id;
            model.SubjectName = res.ContactInformation.Person.PrintName;
            model.SubjectSortName = res.ContactInformation.Person.SortName;
        }
        else
        {
            model.Type = "multi";
            // Multi-subject models get an empty guid and no subject name from this branch.
            model.SubjectId = Guid.Empty;
        }
        // The result depends on which date and time parts are present; see FormatDate.
        model.DateString = FormatDate(model.Activity.DateFrom, model.Activity.DateTo, model.Activity.TimeStart, model.Activity.TimeEnd);
        model.IsEditable = model.Activity.State.CanEdit;

        model.Activity.SubjectName = model.SubjectName;
        if (res.RepId != null)
        {
            // The rep's name is resolved as of the activity's start date.
            model.Activity.RepName = this.ManageOrgStructureService.GetEmployee(res.RepId.Value, res.DateFrom, null, false).PrintName;
            model.Activity.RepId = res.RepId.Value;
        }

        // The model is cached before the file lookups, and the same key is written again below
        // once those fields are set.
        UserCacheService.Add<ActivityDetailAggregateModel>(model, "ActivityDetail_" + res.Id.ToString(), DateTime.Now.AddMinutes(5));

        // Only system activities get file and attachment data; for other activities these fields
        // keep the model's defaults.
        if (model.Activity.ActivityTypeDetail.IsSystemActivity)
        {
            var files = ActivityFileDao.FindByActivityId(res.Id);

            if (files.Any())
            {
                model.ActivityFileDtos = new List<ActivityFileDto>();
                foreach (var file in files)
                {
                    var dto = new ActivityFileDto() { AccessCount = file.AccessCount, AccessLast = file.AccessLast, ResourceId = file.ResourceId };
                    // When a file has no resource id, the linked CLM presentation's name is used
                    // instead, if the CLM service returns one.
                    if (string.IsNullOrEmpty(dto.ResourceId))
                    {
                        var clmDto = CLMService.GetClm(file.ClmPresentation.Id, false);
                        if (clmDto != null)
                            dto.ResourceId = clmDto.Name;
                    }

                    model.ActivityFileDtos.Add(dto);
                }
                // Attachment data is loaded only when the current user holds the view-attachments
                // right; otherwise AttachmentDto stays null even when files exist.
                if (SecurityService.EnsureRightsAreEvaluated("All.Activity.ViewAttachments", SecurityService.CurrentUser.Id))
                {
                    var attachmentDataOwner = DataOwnerInfo
                 .Watching(SecurityService.CurrentUser.Id)
                 .WithRole(Roles.ET["All.Activity.ViewAttachments"]?.Id);

                    var activityAttachment = ActivityAttachmentDao.FindByActivityId(res.Id, null);

                    if (activityAttachment != null)
                    {
                        model.AttachmentDto = new AttachmentDto() { Data = activityAttachment.BinaryData.CompressedData };
                    }
                    else
                    {
                        model.AttachmentDto = null;
                    }
                }
                else
                {
                    model.AttachmentDto = null;
                }
            }
            else
            {
                model.ActivityFileDtos = null;
                model.AttachmentDto = null;
            }

        }

        // Stores the completed model under the same key with a fresh five-minute expiry.
        UserCacheService.Add<ActivityDetailAggregateModel>(model, "ActivityDetail_" + res.Id.ToString(), DateTime.Now.AddMinutes(5));

        return model;
    }

    /// <summary>
    /// True only when the user has the warehouse role, the owner has a current warehouse, and a
    /// matching transaction exists on exactly one day, since DateFrom and DateTo are both set to
    /// datefrom; a non-null transid narrows the search further.
    /// </summary>
    public bool HasTransaction(Guid? transid, Guid? targetid, Guid? ownerid, DateTime datefrom)
    {
        if (SecurityService.IsUserInRole("MobileWeb.Warehouse.All"))
        {
            var warehouse = MaintainWarehouseService.GetCurrentWarehouse(ownerid);

            if (warehouse == null)
            {
                return false;
            }

            var trafilter = new TransactionSearchFilterDto();
            trafilter.DateFrom = datefrom;
            trafilter.DateTo = datefrom;
            trafilter.TargetId = targetid;
            trafilter.WarehouseId = warehouse.Id;
            if (transid != null)
            {
                trafilter.TransId = transid;
            }
            var sort = new SortingInfoDto("CreateDate", SortDirection.Descending);

            // Only TotalItems is read from the search result.
            var pg = new PagingInfoDto { PageIndex = 0, PageSize = 0 };

            if (MaintainWarehouseService.SearchTransaction(trafilter, pg, sort).TotalItems > 0)
                return true;
            else
                return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same one-day check as HasTransaction but over transfer orders and without a warehouse; a
    /// null owner falls back to the current user.
    /// </summary>
    public bool HasOrder(System.Guid targetid, DateTime datefrom, Guid? ownerid)
    {
        if (SecurityService.IsUserInRole("MobileWeb.TransferOrders.All"))
        {
            var filter = new TransferOrderSearchFilterDto();
            filter.DateFrom = datefrom;
            filter.DateTo = datefrom;
            filter.TargetId = targetid;
            if (ownerid == null)
                filter.OwnerId = SecurityService.CurrentUser.Id;
            else
                filter.OwnerId = ownerid;

            var sort = new SortingInfoDto("Date", SortDirection.Descending);

            var pg = new PagingInfoDto { PageIndex = 0, PageSize = 0 };

            if (OrderService.SearchOrder(filter, pg, sort).TotalItems > 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Same pattern as HasOrder applied to expense diary entries, gated by the expense diary role.
    /// </summary>
    public bool HasExpense(System.Guid targetid, DateTime datefrom, Guid? ownerid)
    {
        if (SecurityService.IsUserInRole("MobileWeb.ExpenseDiary.All"))
        {
            var filter = new ExpenseDiarySearchFilterDto();
            filter.DateFrom = datefrom;
            filter.DateTo = datefrom;
            filter.TargetId = targetid;
            if (ownerid == null)
                filter.OwnerId = SecurityService.CurrentUser.Id;
            else
                filter.OwnerId = ownerid;
            var pg = new PagingInfoDto { PageIndex = 0, PageSize = 0 };
            var sort = new SortingInfoDto("Date", SortDirection.Descending);

            if (ExpenseDiaryService.SearchEntry(filter, pg, sort).TotalItems > 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the first matching case: all four values give "from : to - start : end"; two different
    /// dates with no start time give "from - to " with a trailing space; otherwise a start date
    /// alone is shown, and a null start date returns an empty string. Short date and time strings
    /// follow the current culture.
    /// </summary>
    public string FormatDate(DateTime? datefrom, DateTime? dateto, DateTime? timefrom, DateTime? timeto)
    {
        var date = string.Empty;

        if (datefrom != null && dateto != null && timefrom != null && timeto != null)
        {
            date = string.Format("{0} : {1} - {2} : {3}", datefrom.Value.ToShortDateString(),
            dateto.Value.ToShortDateString(),
            timefrom.Value.ToShortTimeString(),
            timeto.Value.ToShortTimeString()
            );
        }
        else if (datefrom != null && dateto != null && datefrom != dateto && timefrom == null)
        {
            date = string.Format("{0} - {1} ", datefrom.Value.ToShortDateString(),
            dateto.Value.ToShortDateString());
        }
        else if (datefrom != null)
        {
            // Also reached when the dates are equal, or when a start time is present without an
            // end time, so the times are dropped.
            date = string.Format("{0}", datefrom.Value.ToShortDateString());
        }

        return date;
    }
}
