/*
 * Records, loads and deletes diary entries, and moves whole diaries between Open and Completed
 * with their balances. A save runs in a fixed order: FillDiary settles the target diary and owner
 * on the incoming DTO, the "SaveEdEntry" validation runs, and then Create or Modify writes the
 * entry. Those two fan out to helpers for cost center links, mirror incomes, targets, custom up
 * values and tracking values. Tracking helpers keep one daily sum per car and field, rebuild it
 * from the stored entry links and push it to the tracking diary service. Two settings flags decide
 * whether the mirror income and tracking steps run at all.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Serilog;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.ExpenseDiary.Service.Contract;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Dalnetix.ExpenseDiary.Service.Contract.ET;
using Dalnetix.ExpenseDiary.Service.Dto.Helper;
using Dalnetix.ExpenseDiary.Service.Validation;
using Dalnetix.Security.Service.Contract.ET;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Dalnetix.Validation.Service.Contract.Exception;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Spring.Context.Support;
using Spring.Data.NHibernate;
using Spring.Transaction.Interceptor;
using Spring.Util;
using Dalnetix.Security.Service.Contract.DTO;
using Spring.Validation;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.ExpenseDiary.Dao.Contract.ET;
using Dalnetix.TrackingDiary.Service.Contract.Dto;
using Dalnetix.TrackingDiary.Dao.Contract.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.ExpenseDiary.Service.Settings;
using Dalnetix.ModuleSettings;
using Dalnetix.Common.Service.Contract.Dto.UP;

namespace Dalnetix.ExpenseDiary.Service
{
    /// <summary>
    /// Every collaborator comes in through a public settable property and none is created here, so
    /// each one a method touches must be assigned before that method is called.
    /// </summary>
    public class ManageExpenseDiaryService : IManageExpenseDiaryService
    {
        /// <summary>
        /// Shared by all instances; it records the exceptions that SaveEntry and CheckPeriod catch
        /// and turn into results instead of rethrowing.
        /// </summary>
        static readonly Serilog.ILogger Log = Serilog.Log.ForContext<ManageExpenseDiaryService>();
        /// <summary>
        /// Main entry store: search with paging, lookup, save, evict, per-diary numbering through
        /// GetEntryNo and per-group listing through DiaryEntryList.
        /// </summary>
        public IEdEntryDao EdEntryDao { get; set; }

        public IEdPeriodDao EdPeriodDao { get; set; }

        /// <summary>
        /// Target rows per entry; they are retired by setting Flag to Deleted, not removed.
        /// </summary>
        public IEdEntryTargetDao EdEntryTargetDao { get; set; }

        /// <summary>
        /// Link rows between an entry and its cost centers, used in addition to the single
        /// CostCenter on the entry itself.
        /// </summary>
        public IEdEntryCostCenterDao EdEntryCostCenterDao { get; set; }

        public Dalnetix.Common.Dao.Contract.IWorkplaceDao WorkplaceDao { get; set; }

        public Dalnetix.Common.Dao.Contract.IInstitutionDao InstitutionDao { get; set; }

        /// <summary>
        /// Links an entry to a car and a tracking value; the Value string on each link is this
        /// entry's own share of the daily sum.
        /// </summary>
        public IEdEntryTrackingEntryDao EdEntryTrackingEntryDao { get; set; }

        public IExpenseDiaryDao ExpenseDiaryDao { get; set; }

        public IEdEntryTypeUpGroupDao EdEntryTypeUpGroupDao { get; set; }

        public Dalnetix.Common.Dao.Contract.IUpValueDao UpValueDao { get; set; }

        public Dalnetix.Common.Dao.Contract.IUpItemDao UpItemDao { get; set; }

        /// <summary>
        /// Opening balance rows per diary, written by the Open pass of CheckPeriod.
        /// </summary>
        public IOpenBalanceDao OpenBalanceDao { get; set; }

        public Dalnetix.Common.Dao.Contract.IExchangeRateDao ExchangeRateDao { get; set; }

        public Dalnetix.Common.Dao.Contract.IBinaryDataDao BinaryDataDao { get; set; }
        public IEdEntryAttachmentDao EdEntryAttachmentDao { get; set; }
        /// <summary>
        /// Receives the recomputed daily sum for a car, date and field; the returned DTO carries
        /// the tracking value Id that links point to.
        /// </summary>
        public Dalnetix.TrackingDiary.Service.Contract.IManageTrackingDiaryService TrackingDiaryService { get; set; }

        public Dalnetix.Security.Service.Contract.ISecurityService SecurityService { get; set; }

        /// <summary>
        /// Used only to drop a mirror income's cached detail model after that income changes.
        /// </summary>
        public Dalnetix.Cache.Service.Contract.ICacheService CacheService { get; set; }

        public Dalnetix.Validation.Service.Contract.IValidationService ValidationService { get; set; }

        /// <summary>
        /// Its Settings supply CreateMirrorIncome, TrackingDiaryEnabled and MirrorIncomeType, which
        /// switch whole steps of Create and Modify on or off.
        /// </summary>
        public EdSettingsProvider EdSettingsProvider { get; set; }

        #region Entry

        /// <summary>
        /// Returns one page of entries; each row is mapped to a DTO and optionally filled with cost
        /// center links and targets. Each of those options costs one more query per row.
        /// </summary>
        [Transaction]
        public PagedDataDto<EdEntryDto> SearchEntry(ExpenseDiarySearchFilterDto filter, PagingInfoDto pi, SortingInfoDto si)
        {
            // The messages name "paging" and "sorting", but the checks are on the pi and si
            // arguments.
            AssertUtils.ArgumentNotNull(filter, "filter");
            AssertUtils.ArgumentNotNull(pi, "paging");
            AssertUtils.ArgumentNotNull(si, "sorting");
            
            // The restriction lookup below reads CurrentUser, so the caller must be authenticated
            // first.
            SecurityService.ThrowIfNotAuthenticated();

            // The restriction belongs to the filter's owner, or to the current user when the
            // filter has no OwnerId.
            DateTime? dateRestriction = SecurityService.GetDataRestrictionDate(filter.OwnerId ?? SecurityService.CurrentUser.Id);

            // Clamps the start of the search to the restriction. If the restriction is day 10 and
            // DateFrom is day 5 or missing, the search starts at day 10. A DateFrom of day 12 is
            // kept. The caller's filter object is changed in place.
            if (dateRestriction != null && 
                (filter.DateFrom == null || (dateRestriction > filter.DateFrom)))
            {
                filter.DateFrom = dateRestriction.Value;
            }

            // res.CurrentData holds only the requested page, while res.TotalItems counts all
            // matches and is passed through unchanged to the result.
            var res = EdEntryDao.SearchWithPaging(filter.OwnerId, filter.TargetId, filter.PeriodId, filter.DateFrom, filter.DateTo,
                pi.PageIndex, pi.PageSize, si.SortingColumn, si.SortDirection, "");

            var list = new List<EdEntryDto>();

            foreach (var dbitm in res.CurrentData)
            {
                // CreateDto maps the entry itself; related objects are filled in separately below,
                // and each null reference stays null.
                var itm = dbitm.CreateDto();
                itm.CostCenter = dbitm.CostCenter?.CreateDto();
                if (filter.LoadCostCenters)
                {
                    // Only runs when the filter asks for it. Otherwise CostCenters keeps whatever
                    // CreateDto set, and only the single CostCenter is mapped.
                    var dbEdEntryCostCenters = EdEntryCostCenterDao.SearchByEntry(dbitm.Id);
                
                    // Populate multiple cost centers for record
                    itm.CostCenters = dbEdEntryCostCenters
                        .Select(x => x.CostCenter.CreateDto())
                        .ToList();
                }
                
                itm.GeoUnit = dbitm.GeoUnit?.CreateDto();

                // Owner comes from the diary, not the entry, and is null when the diary or its
                // owner is not loaded.
                itm.Owner = dbitm?.Diary?.Owner?.CreateDto();

                if (filter.LoadTargets)
                {
                    var dbitemtargets = EdEntryTargetDao.SearchByEntry(dbitm.Id);
                    itm.Targets = dbitemtargets.Select(x => x.CreateDto()).ToList();
                }

                // Custom up values are always mapped from the entry's loaded collection, unlike
                // targets, which need LoadTargets.
                itm.UpValues = dbitm.EdUpValues.Select(x => x.CreateDto()).ToList();

                // A null collection makes the comparison false, so entries without tracking links
                // keep CarId and TrackingValues unset.
                if (dbitm.EdEntryTrackingEntry?.Count > 0)
                {
                    // The car is read from the first link only.
                    itm.CarId = dbitm.EdEntryTrackingEntry[0].Car.Id;

                    itm.TrackingValues = new List<TrackingValueDto>();

                    // Values are stored as text and parsed with the invariant culture, so "12.5"
                    // becomes 12.5 in every locale; text that is not a number throws
                    // FormatException and fails the whole search.
                    itm.TrackingValues = dbitm.EdEntryTrackingEntry.Select(x =>
                        new TrackingValueDto
                        {
                            Field = x.TrackingValue.Field,
                            Value = x.Value,
                            ValueDecimal = decimal.Parse(x.Value, CultureInfo.InvariantCulture)
                        }).ToList();
                }

                list.Add(itm);
            }

            // The total is the DAO's count of all matches, not the size of this page.
            return new PagedDataDto<EdEntryDto>(list, res.TotalItems);
        }

        /// <summary>
        /// Loads one entry with everything SearchEntry can add, always including cost center links
        /// and targets; returns null when the id is not found.
        /// </summary>
        [Transaction]
        public EdEntryDto GetEntry(Guid id)
        {
            var dbItm = EdEntryDao.Find(id, false);
            if (dbItm == null)
            {
                return null;
            }

            var dto = dbItm.CreateDto();
            dto.CostCenter = dbItm.CostCenter?.CreateDto();

            // Searched by the requested id; this gives the same rows as searching by the loaded
            // entry's id.
            var dbEdEntryCostCenters = EdEntryCostCenterDao.SearchByEntry(id);
                
            // Populate multiple cost centers for record
            dto.CostCenters = dbEdEntryCostCenters
                .Select(x => x.CostCenter.CreateDto())
                .ToList();

            dto.GeoUnit = dbItm.GeoUnit?.CreateDto();

            dto.Owner = dbItm?.Diary?.Owner?.CreateDto();

            var dbitemtargets = EdEntryTargetDao.SearchByEntry(id);
            dto.Targets = dbitemtargets.Select(x => x.CreateDto()).ToList();

            dto.UpValues = dbItm.EdUpValues.Select(x => x.CreateDto()).ToList();
            
            // Same tracking mapping as in SearchEntry: the car is read from the first link and
            // every value is parsed with the invariant culture.
            if (dbItm.EdEntryTrackingEntry?.Count > 0)
            {
                dto.CarId = dbItm.EdEntryTrackingEntry[0].Car.Id;

                dto.TrackingValues = new List<TrackingValueDto>();

                dto.TrackingValues = dbItm.EdEntryTrackingEntry.Select(x =>
                    new TrackingValueDto
                    {
                        Field = x.TrackingValue.Field,
                        Value = x.Value,
                        ValueDecimal = decimal.Parse(x.Value, CultureInfo.InvariantCulture)
                    }).ToList();
            }

            return dto;
        }
        
        /// <summary>
        /// An explicit periodId wins and the other two arguments are ignored. Otherwise the period
        /// containing the date, today by default, is searched for the user, the current user by
        /// default. Returns null when nothing matches.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public EdPeriodDto FindPeriod(Guid? userId = null, DateTime? date = null, Guid? periodId = null)
        {
            EdPeriod period;
            if (periodId != null)
            {
                period = EdPeriodDao.Find(periodId.Value, false);
            } else
            {
                if (date == null)
                {
                    // Here the default is the plain DateTime.Today; SearchRecentPeriods converts
                    // it with ToUtcDate.
                    date = DateTime.Today;
                }

                if (userId == null)
                {
                    userId = SecurityService.CurrentUser.Id;
                }

                period = EdPeriodDao.FindPeriod(userId.Value, date.Value);
            }

            if (period == null) return null;

            return period.CreateDto();
        }

        /// <summary>
        /// Lists a user's periods around a date; date and user default as in FindPeriod, and
        /// actualonly is passed unchanged to the DAO.
        /// </summary>
        [Transaction]
        public IList<EdPeriodDto> SearchPeriod(Guid? userid = null, DateTime? date = null, bool actualonly = true)
        {
            if (date == null)
            {
                date = DateTime.Today;
            }

            if (userid == null)
            {
                userid = SecurityService.CurrentUser.Id;
            }

            return EdPeriodDao.SearchPeriods(userid.Value, date.Value, actualonly).Select(Dto.Helper.ExpenseDiaryExt.CreateDto).ToList();
        }

        /// <summary>
        /// The default date is today passed through ToUtcDate, and the DAO is asked for at most
        /// count periods, 5 by default.
        /// </summary>
        [Transaction]
        public IList<EdPeriodDto> SearchRecentPeriods(Guid? userid = null, DateTime? date = null, int count = 5)
        {
            if (date == null)
            {
                date = DateTime.Today.ToUtcDate();
            }

            if (userid == null)
            {
                userid = SecurityService.CurrentUser.Id;
            }

            return EdPeriodDao.SearchRecentPeriods(userid, date.Value, count).Select(Dto.Helper.ExpenseDiaryExt.CreateDto).ToList();
        }

        /// <summary>
        /// Finds the diary an entry belongs to and writes DiaryId, Owner and DiaryState back into
        /// the DTO, so validation and SaveEntry both see them. It returns null only on the
        /// new-diary path, when no usable diary is found.
        /// </summary>
        ExpenseDiary.Dao.Contract.Domain.ExpenseDiary FillDiary(EdEntryDto dto)
        {
            ExpenseDiary.Dao.Contract.Domain.ExpenseDiary diary;

            // No diary given: the entry goes to the current user's diary for the entry date.
            if (dto.DiaryId == Guid.Empty)
            {
                dto.Owner = SecurityService.CurrentUser;

                // OpenDiaryValidator.IsDiaryValid decides whether this diary may take entries; a
                // rejected or missing diary leads to the fallback below.
                diary = ExpenseDiaryDao.FindDiaryForDate(dto.Owner.Id, dto.Date, false);

                // if diary for entry date is not valid, make entry in current diary (if it is valid)

                if (!OpenDiaryValidator.IsDiaryValid(diary))
                {
                    // Fallback: an entry dated in a diary that cannot take entries goes into the
                    // diary for today instead, if that one is usable. Its own Date is not changed.
                    var today = DateTime.Today.ToUtcDate();

                    diary = ExpenseDiaryDao.FindDiaryForDate(dto.Owner.Id, today, false);

                    if (!OpenDiaryValidator.IsDiaryValid(diary))
                    {
                        // Returns before the write-back, so DiaryId stays Guid.Empty while Owner
                        // is already set to the current user.
                        return null;
                    }
                }
            }
            else
            {
                // With an explicit DiaryId, an unknown id throws ArgumentNullException, and the
                // owner is taken from that diary instead of the current user.
                diary = ExpenseDiaryDao.Find(dto.DiaryId, false);
                ArgumentNullException.ThrowIfNull(diary, "Diary not found");
                dto.Owner = diary.Owner.CreateDto();
            }

            dto.DiaryId = diary.Id;
            // DiaryState lets SaveEntry see a Completed diary and reopen it.
            dto.DiaryState = diary.Status.CreateEt();

            return diary;
        }

        /// <summary>
        /// Returns Id on success, or messages with Result set to Warning or Fail. Warnings block
        /// the save unless force is true; a null force counts as false because of the == true test.
        /// On a blocked warning, Id is the DTO's Id, which is Guid.Empty for a new entry.
        /// </summary>
        [Transaction]
        public OperationResultDto SaveEntry(EdEntryDto eddto, bool? force = false)
        {
            // Must come before validation, because it sets the diary, owner and state that the
            // validator reads.
            ExpenseDiary.Dao.Contract.Domain.ExpenseDiary diary = FillDiary(eddto);

            ValidationResultsDto result;
            var res = new OperationResultDto();
            
            try
            {
                // Without a "SaveEdEntry" rule set, every entry is accepted as OK.
                result = ValidationService.IsValidationDefined("SaveEdEntry") ?
                    ValidationService.Validate(eddto, "SaveEdEntry", null) :
                    new ValidationResultsDto(ValidationResult.OK);
            }
            catch (NoValidatorFoundException ex)
            {
                // A missing validator is logged and treated as OK, not as a failure.
                Log.Error(ex, ex.Message);
                result = new ValidationResultsDto(ValidationResult.OK);
            }

            if (result.Result == ValidationResult.OK ||
                (result.Result == ValidationResult.Warning && force == true)
            )
            {
                // Saving into a Completed diary reopens it first. The diary is null when FillDiary
                // found no usable diary, and then the reopen is skipped.
                if (eddto.DiaryState == DiaryStatus.Completed) // if diary is in return state then change it to active
                {
                     if (diary != null)
                     {
                         diary.Status = Dalnetix.ExpenseDiary.Dao.Contract.ET.EdStatusTypes.Open;

                         ExpenseDiaryDao.Save(diary);
                     }
                }

                // Guid.Empty marks a new entry.
                EdEntry dbItem = eddto.Id == Guid.Empty ? Create(eddto) : Modify(eddto);

                // Detaching the saved object makes Find return a freshly loaded instance instead
                // of the one still held by the session; only its Id is used.
                EdEntryDao.Evict(dbItem);
                dbItem = EdEntryDao.Find(dbItem.Id, false);

                res.Id = dbItem.Id;
            }
            else if (result.Result == ValidationResult.Warning)
            {
                // validation not ok for some reason
                res = new OperationResultDto()
                {
                    Id = eddto.Id,
                    ErrorMessages = new List<string>()
                };

                // Message keys are resolved through the application context under the "warning"
                // key; the error branch below uses "error".
                res.ErrorMessages = result.Errors.GetResolvedErrors("warning", ContextRegistry.GetContext());

                res.Result = OperationResultDto.OpResult.Warning;
            }
            else
            {
                res.ErrorMessages = result.Errors.GetResolvedErrors("error", ContextRegistry.GetContext());
                res.Result = OperationResultDto.OpResult.Fail;
            }

            return res;
        }


        /// <summary>
        /// Soft delete: the entry and its targets get Flag Deleted and a change time, and the
        /// numbering in the entry's group is closed up. Returns false when the id is unknown.
        /// </summary>
        [Transaction]
        public bool DeleteEntry(Guid entryid)
        {
            var dbentry = EdEntryDao.Find(entryid, false);

            DateTime systime = DateTime.Now.ToUtcDate();

            if (dbentry == null)
            {
                return false;
            }

            // Mark as deleted target records
            var dbitemtargets = EdEntryTargetDao.SearchByEntry(dbentry.Id);

            foreach (var dbitm in dbitemtargets)
            {
                dbitm.Changedate = systime;
                dbitm.Flag = ObjectState.Deleted;
                EdEntryTargetDao.Save(dbitm);
            }

            dbentry.Changedate = systime;
            dbentry.Flag = ObjectState.Deleted;
            EdEntryDao.Save(dbentry);

            // Any type key that does not start with "EXP" is numbered in the "INC" group.
            string etype = dbentry.EdEntryType.Key.StartsWith("EXP") ? "EXP" : "INC";

            // Closes the gap left in the numbering. Deleting No 3 from entries 1 to 5 turns 4 into
            // 3 and 5 into 4. The deleted entry itself fails the > test and keeps its number.
            foreach (var edEntry in EdEntryDao.DiaryEntryList(dbentry.Diary.Id, etype))
            {
                if (edEntry.No > dbentry.No)
                {
                    edEntry.No--;
                    edEntry.Changedate = systime;
                    EdEntryDao.Save(edEntry);
                }
            }

            // If the entry fed tracking sums, a DTO is rebuilt from its links so
            // DeleteTrackingValues can subtract it from the daily sums of its car.
            if (dbentry.EdEntryTrackingEntry?.Count > 0)
            {
                var dto = dbentry.CreateDto();
                dto.CarId = dbentry.EdEntryTrackingEntry[0].Car.Id;

                dto.TrackingValues = new List<TrackingValueDto>();

                dto.TrackingValues = dbentry.EdEntryTrackingEntry.Select(x =>
                    new TrackingValueDto
                    {
                        Field = x.TrackingValue.Field,
                        Value = x.Value,
                        ValueDecimal = decimal.Parse(x.Value, CultureInfo.InvariantCulture)
                    }).ToList();

                DeleteTrackingValues(dto);
            }

            return true;
        }


        /// <summary>
        /// Builds up item groups for entry types from the current user's roles; the userid argument
        /// is not read.
        /// </summary>
        [Transaction]
        public IList<EdEntryTypeDescUpGroupDto> SearchEntryTypeDescUpItems(Guid? userid)
        {
            var upitems = new List<EdEntryTypeDescUpGroupDto>();

            // Roles are looked up by the current user's login, not by an id.
            var userroledtos = UserRoles.ET[SecurityService.CurrentUser.Login].ToList();

            List<Guid> rolesId = userroledtos.Select(x => x.Id).ToList();

            // Keeps the group ids of up rights that belong to the EdEntry group type and to one of
            // those roles.
            var grouprights = UpRights.ET.Where(x => x.GroupTypeId == UpGroupTypes.EdEntry.Id && rolesId.Contains(x.RoleId.Value)).Select(x => x.GroupId).ToList();

            var dbentrytypeup = EdEntryTypeUpGroupDao.Search(UpGroupTypes.EdEntry.Id, grouprights);

            if (dbentrytypeup.Any())
            {
                // All items of all linked groups are loaded in one call and then split per link in
                // memory.
                var upgrlist = dbentrytypeup.Select(x => x.UpGroup.Id).Distinct().ToList();

                var dbupitems = UpItemDao.GetItems(upgrlist);

                foreach (var typeupg in dbentrytypeup)
                {
                    var upitems2 = dbupitems.Where(x => x.Group.Id == typeupg.UpGroup.Id);

                    // Links whose group has no items are skipped. A group linked to two entry
                    // types yields two DTOs with the same items.
                    if (upitems2.Any())
                    {
                        var item = new EdEntryTypeDescUpGroupDto();
                        // DescriptionId stays unset for links that are tied to no description.
                        if (typeupg.EdEntryDescription != null)
                            item.DescriptionId = typeupg.EdEntryDescription.Id;
                        item.EntryTypeId = typeupg.EdEntryType.Id;
                        item.GroupName = typeupg.UpGroup.Name;
                        item.UpItems = upitems2.Select(x => x.CreateDto()).ToList();

                        upitems.Add(item);
                    }
                }
            }

            return upitems;
        }

        #endregion

        #region Status check


        /// <summary>
        /// Runs two passes over the diaries the DAO selects for a new status. The first completes
        /// diaries and fixes their totals and closing balance. The second opens diaries and writes
        /// their opening balance. Any exception rolls back both passes and returns Fail.
        /// </summary>
        [Transaction]
        public OperationResultDto CheckPeriod(Guid? ownerid, Guid? userid, DateTime? date)
        {
            OperationResultDto res = new OperationResultDto();
            res.Result = OperationResultDto.OpResult.OK;

            try
            {
                // Defaults: user is the current user, owner equals the user, date is today passed
                // through ToUtcDate.
                if (userid == null)
                {
                    userid = SecurityService.CurrentUser.Id;
                }

                if (ownerid == null)
                {
                    ownerid = userid;
                }

                if (date == null)
                {
                    date = DateTime.Today.ToUtcDate();
                }

                // Completion pass: totals come from all of the diary's entries, requested with an
                // empty type filter.
                foreach (ExpenseDiary.Dao.Contract.Domain.ExpenseDiary diary in ExpenseDiaryDao.GetDiariesToSetToNewStatus(EdStatusTypes.Completed, userid.Value, ownerid.Value, date.Value, true))
                {
                    decimal totalexp = 0;
                    decimal totalinc = 0;

                    foreach (EdEntry entry in EdEntryDao.DiaryEntryList(diary.Id, ""))
                    {
                        // Entries whose key starts with "EXP" add to expenses and those with "INC"
                        // add to income; null amounts and other keys are ignored.
                        if (entry.EdEntryType.Key.StartsWith("EXP"))
                        {
                            if (entry.Amount != null)
                                totalexp += entry.Amount.Value;
                        }
                        if (entry.EdEntryType.Key.StartsWith("INC"))
                        {
                            if (entry.Amount != null)
                                totalinc += entry.Amount.Value;
                        }
                    }

                    // Closing balance is opening minus expenses plus income. Only the first
                    // opening balance row is used. With an opening balance of 100, expenses of 30
                    // and income of 10 it is 80.
                    if (diary.OpenBalances.Any())
                    {
                        diary.CloseBal = diary.OpenBalances[0].Openbalance - totalexp + totalinc;
                    }
                    else
                    {
                        // Without an opening balance, the previous diary's closing balance is used
                        // as the start; a null there makes the result null. Without a previous
                        // diary, the start is 0.
                        var prevdiary = ExpenseDiaryDao.GetPrevDiary(diary.Id, diary.Owner.Id);

                        if (prevdiary != null)
                        {
                            diary.CloseBal = prevdiary.CloseBal - totalexp + totalinc;
                        }
                        else
                        {
                            diary.CloseBal = totalinc - totalexp;
                        }
                    }

                    diary.Status = EdStatusTypes.Completed;

                    diary.TotalExp = totalexp;
                    diary.TotalInc = totalinc;

                    // Completion time is local DateTime.Now, unlike the ToUtcDate values used for
                    // the date defaults.
                    diary.DateComplete = DateTime.Now;

                    ExpenseDiaryDao.Save(diary);
                }

                // Open pass: the diary takes over the previous diary's closing balance, and its
                // opening balance row is created or overwritten.
                foreach (ExpenseDiary.Dao.Contract.Domain.ExpenseDiary diary in ExpenseDiaryDao.GetDiariesToSetToNewStatus(EdStatusTypes.Open, userid.Value, ownerid.Value, date.Value, true))
                {
                    var prevdiary = ExpenseDiaryDao.GetPrevDiary(diary.Id, diary.Owner.Id);

                    var diarybalance = OpenBalanceDao.SearchBalance(diary.Id);

                    if (prevdiary != null)
                    {
                        diary.CloseBal = prevdiary.CloseBal;

                        decimal dbalance = 0;

                        // The previous balance is converted into the primary currency valid at
                        // this period's start; a null closing balance gives an opening balance of
                        // 0.
                        if (prevdiary.CloseBal != null)
                            dbalance = GetAmountInPrimaryCurrencyForDate(prevdiary.CloseBal.Value, prevdiary.Currency, diary.Period.DateStart);

                        if (diarybalance == null)
                        {
                            // A new row gets the primary currency for the period start, matching
                            // the converted amount.
                            diarybalance = new OpenBalance()
                            {
                                Diary = new ExpenseDiary.Dao.Contract.Domain.ExpenseDiary() { Id = diary.Id },
                                Currency = AbstractEnumerationTable<CurrencyTypes, CurrencyDto>.ET.GetPrimaryCurrencyForDate(diary.Period.DateStart).Code
                            };
                        }

                        diarybalance.Openbalance = prevdiary.CloseBal != null ? dbalance : 0;
                    }
                    else
                    {
                        // First diary of the owner: the opening balance is 0 in the diary's own
                        // currency.
                        if (diarybalance == null)
                        {
                            diarybalance = new OpenBalance()
                            {
                                Diary = new ExpenseDiary.Dao.Contract.Domain.ExpenseDiary() { Id = diary.Id },
                                Currency = diary.Currency
                            };
                        }

                        diarybalance.Openbalance = 0;
                    }

                    OpenBalanceDao.Save(diarybalance);

                    diary.Status = EdStatusTypes.Open;

                    ExpenseDiaryDao.Save(diary);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, ex.Message);
                // Marks the surrounding transaction for rollback, so every diary saved in either
                // pass is undone, not just the failing one.
                TransactionInterceptor.CurrentTransactionStatus.SetRollbackOnly();

                res.Result = OperationResultDto.OpResult.Fail;
                res.ErrorMessages = new List<string>();
                res.ErrorMessages.Add("Problem occured during diary processing. Please contact help support.");
            }

            return res;
        }
        #endregion

        #region Internal methods

        #region  Entry


        /// <summary>
        /// Builds and saves a new entry, then adds its cost center links, mirror income, tracking
        /// values, targets and up values. The later steps need the saved Id.
        /// </summary>
        [Transaction]
        EdEntry Create(EdEntryDto eddto)
        {
            // The diary, cost center, payment type and geo unit are set as new objects carrying
            // only an Id. The VAT, gross and net amounts start at 0.
            var itm = new EdEntry
            {
                Diary = new ExpenseDiary.Dao.Contract.Domain.ExpenseDiary() { Id = eddto.DiaryId },
                Amount = eddto.Amount,
                Date = eddto.Date,
                Currency = eddto.Currency,

                CostCenter = eddto.CostCenter == null ? null : new CostCenter() { Id = eddto.CostCenter.Id },

                Description = (eddto.Description?.Trim() ?? ""),

                PaymentType = eddto.PaymentType == null ? null : new DramerexType(eddto.PaymentType.Id),

                EdEntryType = new DramerexType(eddto.Type.Id),

                Status = EdEntryStatus.Ok,

                Supplier = eddto.Supplier,

                PaidVisa = eddto.PaidVisa,
                AmountVat = 0,
                AmountGross = 0,
                AmountNet = 0,
                RevisionNote = "",
                No = eddto.TypeAbbrev == "EXP" ? EdEntryDao.GetEntryNo(eddto.DiaryId, "EXP") : EdEntryDao.GetEntryNo(eddto.DiaryId, "INC"),
                InVoiceNo = eddto.InVoiceNo != null ? eddto.InVoiceNo.Trim() : eddto.InVoiceNo,

                GeoUnit = eddto.GeoUnit == null ? null : new GeoUnit() { Id = eddto.GeoUnit.Id }
            };

            // The saved instance carries the generated Id used by every step below.
            itm = EdEntryDao.Save(itm);
            
            if (eddto.CostCenters != null && eddto.CostCenters.Any())
            {
                CreateEdEntryCostCenters(itm.Id, eddto.CostCenters);  
            }

            // The mirror income is created only for entries paid by visa, and only when the
            // setting is on.
            if (itm.PaidVisa && EdSettingsProvider.Settings.CreateMirrorIncome) // create mirror income for visa payment if setting active...
            {
                CreateMirrorIncome(itm);
            }

            // Param TrackingDiaryEnabled: Saves tracking diary values if module is active
            if (EdSettingsProvider.Settings.TrackingDiaryEnabled && eddto.CarId != Guid.Empty)
            {
                // CreateTrackingValuesInt links its rows through eddto.Id, so the new Id must be
                // copied into the DTO first.
                eddto.Id = itm.Id;
                CreateTrackingValues(eddto);
            }

            // Save targets

            foreach (var edEntryTarget in eddto.Targets)
            {
                EdEntryTarget target = new EdEntryTarget();
                target.EdEntry = itm;
                target.TargetType = edEntryTarget.Type; // WorkPlace or institution
                target.Target = edEntryTarget.TargetId;
                target.No = 1;

                if (edEntryTarget.Type == 10) // Workplace
                {
                    // Search existing as person
                    var dbpersworkpls = WorkplaceDao.PersonFindWithWorkplace(edEntryTarget.TargetId, null, true).Where(x => x.Flag == ObjectState.Active).ToList();

                    // Search existing as workplace
                    if (dbpersworkpls == null || dbpersworkpls.Any() == false)
                    {
                        dbpersworkpls = WorkplaceDao.PersonFindWithWorkplace(null, edEntryTarget.TargetId, true).Where(x => x.Flag == ObjectState.Active).ToList();
                    }

                    // Save data
                    target.Name = dbpersworkpls[0].Person.PrintName;

                    // Now we need only first 20 chars for targeted to show up in grid
                    target.Idno1 = dbpersworkpls[0].Address.PrintName.Length > 20 ? dbpersworkpls[0].Address.PrintName.Substring(0, 20) : dbpersworkpls[0].Address.PrintName;
                }
                else
                {
                    // For any type other than 10, TargetId is treated as an institution id and
                    // must exist.
                    var institution = InstitutionDao.Find(edEntryTarget.TargetId, false);

                    // Save data
                    target.Name = institution.PrintName;

                    // Now we need only first 20 chars for targeted to show up in grid
                    target.Idno1 = institution.Address.PrintName.Length > 20 ? institution.Address.PrintName.Substring(0, 20) : institution.Address.PrintName;
                }

                EdEntryTargetDao.Save(target);
            }

            // Saves custom value if present
            if (eddto.UpValues != null && eddto.UpValues.Any())
            {
                // ModifyUpValues searches by entry id, so the Id is set first; its result replaces
                // the DTO's list.
                eddto.Id = itm.Id;
                eddto.UpValues = ModifyUpValues(eddto);
            }
            
            return itm;
        }
        
        /// <summary>
        /// Creates one link per listed cost center; a cost center listed twice gets two links.
        /// </summary>
        private void CreateEdEntryCostCenters(Guid entryId, List<CostCenterDto> costCenters)
        {
            foreach (var costCenter in costCenters)
            {
                CreateEdEntryCostCenter(entryId, costCenter.Id);
            }
        }
        
        private void CreateEdEntryCostCenter(Guid entryId, Guid ccId)
        {
            var edEntryCostCenter = new EdEntryCostCenter
            {
                EdEntry = new EdEntry {Id = entryId},
                CostCenter = new CostCenter {Id = ccId}
            };

            EdEntryCostCenterDao.Save(edEntryCostCenter);
        }

        /// <summary>
        /// Writes an income of the configured mirror type that copies the visa-paid entry's amount,
        /// currency, date, status and amounts. It is numbered in the diary's "INC" sequence and has
        /// no cost center and no targets.
        /// </summary>
        [Transaction]
        void CreateMirrorIncome(EdEntry entry)
        {
            var ent = new EdEntry
            {
                Diary = entry.Diary,
                EdEntryType = new DramerexType() { Id = EdSettingsProvider.Settings.MirrorIncomeType.Id },
                Date = entry.Date,
                Status = entry.Status,
                CostCenter = null, // this CC is paid by visa company... not by diary owner
                No = EdEntryDao.GetEntryNo(entry.Diary.Id, "INC"),
                Amount = entry.Amount,
                Currency = entry.Currency,
                Description = entry.InVoiceNo == null || entry.InVoiceNo.Equals(string.Empty) ? entry.Description : entry.InVoiceNo,
                RevisionNote = entry.RevisionNote,
                PaidVisa = false,
                AmountVat = entry.AmountVat,
                AmountGross = entry.AmountGross,
                AmountNet = entry.AmountNet
            };

            EdEntryDao.Save(ent);
        }

        /// <summary>
        /// Updates a stored entry from the DTO and then reconciles its cost center links, mirror
        /// income, tracking values, up values and targets. The id must exist. Currency and No keep
        /// their stored values, and the description is stored untrimmed.
        /// </summary>
        [Transaction]
        EdEntry Modify(EdEntryDto eddto)
        {
            var dbItem = EdEntryDao.Find(eddto.Id, false);

            // These values are captured before they are overwritten: ModifyMirrorIncome finds the
            // old mirror by them, and ModifyTrackingValues needs the old date to correct that
            // day's sums.
            DateTime origdate = dbItem.Date;
            string origdescription = dbItem.Description;
            string originvoiceno = dbItem.InVoiceNo;

            dbItem.Date = eddto.Date;
            dbItem.CostCenter = eddto.CostCenter == null ? null : new CostCenter() { Id = eddto.CostCenter.Id };

            dbItem.Description = (eddto.Description ?? "");
            dbItem.PaymentType = eddto.PaymentType == null ? null : new DramerexType(eddto.PaymentType.Id);
            dbItem.EdEntryType = new DramerexType(eddto.Type.Id);

            dbItem.Amount = eddto.Amount;

            dbItem.PaidVisa = eddto.PaidVisa;

            dbItem.InVoiceNo = eddto.InVoiceNo;

            dbItem.GeoUnit = eddto.GeoUnit == null ? null : new GeoUnit() { Id = eddto.GeoUnit.Id };

            dbItem.Supplier = eddto.Supplier;

            dbItem = EdEntryDao.Save(dbItem);

            // Modify EdEntryCostCenters based on frontend list (add/remove/keep)
            var existingEdEntryCostCenters = EdEntryCostCenterDao.SearchByEntry(eddto.Id);
            // Reconciles only when either side has links; a null list from the client deletes all
            // existing links.
            if ((eddto.CostCenters != null && eddto.CostCenters.Any()) || existingEdEntryCostCenters.Any())
            {
                ModifyEdEntryCostCenters(eddto.Id, eddto.CostCenters, existingEdEntryCostCenters.ToList());
            }

            // Modify mirror income for visa payment if setting active...
            if (EdSettingsProvider.Settings.CreateMirrorIncome)
            {
                // Called even when PaidVisa is now false, so an existing mirror can be set to 0.
                ModifyMirrorIncome(dbItem, origdate, origdescription, originvoiceno);
            }

            // Param TrackingDiaryEnabled: Modifies tracking diary values if module is active
            if (EdSettingsProvider.Settings.TrackingDiaryEnabled)
            {
                // Called whenever the module is on, even without a car, so links can be moved or
                // removed.
                ModifyTrackingValues(eddto, origdate);
            }

            // Modifies custom value if changed
            if (eddto.UpValues != null && eddto.UpValues.Any())
            {
                eddto.UpValues = ModifyUpValues(eddto);
            }

            // Modify targets for ed entry
            var dbitemtargets = EdEntryTargetDao.SearchByEntry(dbItem.Id);

            // New targets
            foreach (var cltgtg in eddto.Targets)
            {
                // Targets are matched by TargetId only; matched targets are left as stored,
                // including their name.
                var dbtg = dbitemtargets.FirstOrDefault(x => x.Target == cltgtg.TargetId);

                if (dbtg == null)
                {
                    dbtg = new EdEntryTarget();
                    dbtg.EdEntry = dbItem;
                    dbtg.TargetType = cltgtg.Type; // WorkPlace or institution
                    dbtg.Target = cltgtg.TargetId;
                    dbtg.No = 1;

                    // New targets are resolved the same way as in Create.
                    if (cltgtg.Type == 10) // Workplace
                    {
                        // Search existing as person
                        var dbpersworkpls = WorkplaceDao.PersonFindWithWorkplace(cltgtg.TargetId, null, true).Where(x => x.Flag == ObjectState.Active).ToList();

                        // Search existing as workplace
                        if (dbpersworkpls == null || dbpersworkpls.Any() == false)
                        {
                            dbpersworkpls = WorkplaceDao.PersonFindWithWorkplace(null, cltgtg.TargetId, true).Where(x => x.Flag == ObjectState.Active).ToList();
                        }

                        // Save data
                        dbtg.Name = dbpersworkpls[0].Person.PrintName;

                        // Now we need only first 20 chars for targeted to show up in grid
                        dbtg.Idno1 = dbpersworkpls[0].Address.PrintName.Length > 20 ? dbpersworkpls[0].Address.PrintName.Substring(0, 20) : dbpersworkpls[0].Address.PrintName;
                    }
                    else
                    {
                        var institution = InstitutionDao.Find(cltgtg.TargetId, false);

                        // Save data
                        dbtg.Name = institution.PrintName;

                        // Now we need only first 20 chars for targeted to show up in grid
                        dbtg.Idno1 = institution.Address.PrintName.Length > 20 ? institution.Address.PrintName.Substring(0, 20) : institution.Address.PrintName;
                    }

                    EdEntryTargetDao.Save(dbtg);
                }
            }

            // Mark deleted targets for ed entry
            foreach (var dbtg in dbitemtargets)
            {
                // All existing in DTO prom client?
                if (eddto.Targets.FirstOrDefault(x => x.TargetId == dbtg.Target) == null)
                {
                    dbtg.Changedate = DateTime.Now.ToUtcKind();
                    dbtg.Flag = ObjectState.Deleted;

                    EdEntryTargetDao.Save(dbtg);
                }
            }

            return dbItem;
        }
        
        /// <summary>
        /// Example: existing links A active and B deleted, with a new list of B and C. A is
        /// deleted, B is restored and C is created. Links are matched by cost center id.
        /// </summary>
        private void ModifyEdEntryCostCenters(Guid entryId, List<CostCenterDto> newCCs, List<EdEntryCostCenter> existingCCs)
        {
            newCCs = newCCs ?? new List<CostCenterDto>();

            foreach (var existingCC in existingCCs)
            {
                if (newCCs.FirstOrDefault(x => x.Id == existingCC.CostCenter.Id) != null)
                {
                    if (existingCC.Flag != ObjectState.Active) // previously deleted, restore it
                    {
                        existingCC.Flag = ObjectState.Active;
                        EdEntryCostCenterDao.Save(existingCC);
                    }
                }
                else // delete it
                {
                    existingCC.Flag = ObjectState.Deleted;
                    EdEntryCostCenterDao.Save(existingCC);
                }
            }
            
            foreach (var newCC in newCCs)
            {
                // add these new CCs
                if (existingCCs.FirstOrDefault(x => x.CostCenter.Id == newCC.Id) == null)
                {
                    CreateEdEntryCostCenter(entryId, newCC.Id);
                }
            }
        }

        /// <summary>
        /// Finds the mirror income by its old state. If found, it is updated; if not and the entry
        /// is visa-paid, a new mirror is created; otherwise nothing happens.
        /// </summary>
        [Transaction]
        void ModifyMirrorIncome(EdEntry entry, DateTime origDate, string origDescription, string origInVoiceNo)
        {
            // A match needs the original date compared in UTC kind, the original description or
            // invoice number as its text, and the configured mirror type. The first match wins.
            var incentry = EdEntryDao.DiaryEntryList(entry.Diary.Id, "INC")
                // find mirror entry by...
                .FirstOrDefault(x => (
                    x.Date.ToUtcKind() == origDate.ToUtcKind() && // date
                    (
                        x.Description == origDescription || 
                        x.Description == origInVoiceNo
                    ) && // and description or invoice no
                    x.EdEntryType.Id == EdSettingsProvider.Settings.MirrorIncomeType?.Id // and mirror income type
                ));
 
            if (incentry != null)
            {
                // update existing income entry amount as visa amount changed...
                incentry.Amount = (entry.PaidVisa ? entry.Amount : 0);
                incentry.Date = entry.Date;
                incentry.Description = entry.InVoiceNo == null || entry.InVoiceNo.Equals(string.Empty) ? entry.Description : entry.InVoiceNo;
                EdEntryDao.Save(incentry);
                // The key must match the one the detail view caches under, or a stale amount would
                // still be shown.
                CacheService.Remove($"EdEntryDetailModel_{incentry.Id.ToString()}");
            }
            else if (entry.PaidVisa)
            {
                CreateMirrorIncome(entry);
            }
        }

        #endregion

        #region Tracking diary
        /// <summary>
        /// Links a new entry's tracking values using all links of this car on the entry date.
        /// </summary>
        [Transaction]
        void CreateTrackingValues(EdEntryDto eddto)
        {
            // Get value from new EdEntry and sum it to existing entries
            var cars = new List<Guid> { eddto.CarId };

            IList<EdEntryTrackingEntry> dbentrytrentry = EdEntryTrackingEntryDao.SearchEntry(eddto.Date, null, cars);

            CreateTrackingValuesInt(eddto, dbentrytrentry);
        }

        /// <summary>
        /// For each value, the daily sum is this value plus every existing link with the same field
        /// and car on that date. Existing links of 20 and 15 and a new value of 10 send 45. The
        /// link stores only the entry's own value.
        /// </summary>
        void CreateTrackingValuesInt(EdEntryDto eddto, IList<EdEntryTrackingEntry> dbentrytrentry)
        {
            // Category values
            if (eddto.TrackingValues == null || !eddto.TrackingValues.Any()) return;

            foreach (var tval in eddto.TrackingValues)
            {
                var tvalreq = new TrackingValueDto
                {
                    Field = tval.Field,
                    Sorder = tval.Sorder // Required only for first tracking value as it can also create a new tracking diary
                };

                // ValueDecimal wins when set; otherwise Value is parsed with the invariant
                // culture.
                decimal sum = tval.ValueDecimal != null ? tval.ValueDecimal.Value : decimal.Parse(tval.Value, CultureInfo.InvariantCulture);

                foreach (EdEntryTrackingEntry entrtevalue in dbentrytrentry)
                {
                    if (entrtevalue.TrackingValue.Field == tval.Field &&
                        entrtevalue.Car.Id == eddto.CarId)
                    {
                        sum += decimal.Parse(entrtevalue.Value, CultureInfo.InvariantCulture);
                    }
                }

                tvalreq.Value = sum.ToString(CultureInfo.InvariantCulture);

                // Returned trackingValue after was inserted or changed
                tvalreq = TrackingDiaryService.UpdateTrackingValue(eddto.CarId, eddto.Date, tvalreq);

                var itm = new EdEntryTrackingEntry();

                itm.TrackingValue = new Dalnetix.TrackingDiary.Dao.Contract.Domain.TrackingValue() { Id = tvalreq.Id };

                itm.Value = tval.Value;

                itm.EdEntry = new EdEntry() { Id = eddto.Id };

                itm.Car = new Dalnetix.TrackingDiary.Dao.Contract.Domain.Car() { Id = eddto.CarId };

                EdEntryTrackingEntryDao.Save(itm);
            }
        }

        /// <summary>
        /// Modifies TrackingDiary values if they are present. 
        /// </summary>
        /// <param name="eddto">EdEntryDto getting from listing</param>
        /// <param name="originalDate">Original date before update</param>
        [Transaction]
        void ModifyTrackingValues(EdEntryDto eddto, DateTime? originalDate)
        {
            // Uses all cars of the current user so links can follow a car change; the user's entry
            // in UserCars must exist.
            var usercars = ((AbstractDictionaryTable<Guid, IList<TrackingDiary.Service.Contract.Dto.CarDto>>)TrackingDiary.Service.Contract.ET.UserCars.ET)[SecurityService.CurrentUser.Id].Select(x => x.Id).ToList();

            // Get all CarValues to calc sums
            IList<EdEntryTrackingEntry> dbentrytrentry = EdEntryTrackingEntryDao.SearchEntry(eddto.Date, null, usercars);

            // Deferred query over the new-date links: only this entry's links. After a date change
            // it is empty.
            var dbedetde = dbentrytrentry
                .Where(x => x.EdEntry.Id == eddto.Id);

            // if date was changed, recalculates old values to remove old date data... if parent car will change...
            // then should be checked also as recalc is only required once
            if (originalDate != null && originalDate.Value != eddto.Date)
            {
                var dbedetde2all = EdEntryTrackingEntryDao.SearchEntry(originalDate.Value, null, usercars);

                // Delete original tracking Value and recalc other after date was changed
                foreach (var dbedetde2 in dbedetde2all.Where(x => x.EdEntry.Id == eddto.Id).ToList())
                {
                    var carid = dbedetde2.Car.Id;
                    var id = dbedetde2.Id;

                    decimal trvalnew = 0;

                    var trdto = new TrackingValueDto { Field = dbedetde2.TrackingValue.Field };

                    EdEntryTrackingEntryDao.Delete(dbedetde2);

                    // Calculates sum of other entried within one day
                    var dbedetde2other = dbedetde2all
                        .Where(x => x.Car.Id == carid && x.TrackingValue.Field == trdto.Field && x.Id != id);

                    if (dbedetde2other.Any())
                    {
                        foreach (var itm in dbedetde2other.ToList())
                        {
                            trvalnew += decimal.Parse(itm.Value, CultureInfo.InvariantCulture);
                        }
                    }

                    trdto.Value = trvalnew.ToString(CultureInfo.InvariantCulture);

                    TrackingDiaryService.UpdateTrackingValue(carid, originalDate.Value, trdto);
                }
            }

            // The entry already has links on this date, so they are updated in place. When there
            // are none, which includes every date change, new links are created.
            if (dbedetde.Any())
            {
                // Modify value parameters (addition on updated)
                if (eddto.TrackingValues != null && eddto.TrackingValues.Any())
                {
                    foreach (var trval in eddto.TrackingValues)
                    {
                        // A field without a link gets a new link on the DTO's car, so the
                        // car-change branch below is skipped for it.
                        var dbedetde2 = dbedetde.ToList().FirstOrDefault(x => x.TrackingValue.Field == trval.Field) ??
                            new EdEntryTrackingEntry { EdEntry = new EdEntry() { Id = eddto.Id }, Car = new Dalnetix.TrackingDiary.Dao.Contract.Domain.Car() { Id = eddto.CarId } };

                        // When the car changed, the old car's sum for this date is rebuilt without
                        // this entry before the link moves to the new car.
                        if (eddto.CarId != dbedetde2.Car.Id)
                        {
                            decimal trvalold = 0;
                            var trdto = new TrackingValueDto { Field = trval.Field };

                            // Calculates sum of other entried within one day
                            foreach (var itm in dbentrytrentry.Where(x => x.Car.Id == dbedetde2.Car.Id && x.TrackingValue.Field == trdto.Field && x.EdEntry.Id != eddto.Id))
                            {
                                trvalold += decimal.Parse(itm.Value, CultureInfo.InvariantCulture);
                            }

                            trdto.Value = trvalold.ToString(CultureInfo.InvariantCulture);

                            // Returned trackingValue after was added or changed
                            TrackingDiaryService.UpdateTrackingValue(dbedetde2.Car.Id, eddto.Date, trdto);

                            dbedetde2.Car = new Dalnetix.TrackingDiary.Dao.Contract.Domain.Car() { Id = eddto.CarId };
                        }

                        // The new sum is this entry's value plus the other entries' links for the
                        // same car and field. A value of 7 with others totalling 5 sends 12.
                        decimal trvalnew = decimal.Parse(trval.Value, CultureInfo.InvariantCulture);

                        var trdtonew = new TrackingValueDto { Field = trval.Field };

                        // Calculates sum of other entried within one day
                        foreach (var itm in dbentrytrentry.Where(x => x.Car.Id == eddto.CarId && x.TrackingValue.Field == trdtonew.Field && x.EdEntry.Id != eddto.Id))
                        {
                            trvalnew += decimal.Parse(itm.Value, CultureInfo.InvariantCulture);
                        }

                        trdtonew.Value = trvalnew.ToString(CultureInfo.InvariantCulture);

                        // Returned trackingValue after was added or changed
                        trdtonew = TrackingDiaryService.UpdateTrackingValue(eddto.CarId, eddto.Date, trdtonew);

                        dbedetde2.Value = trval.Value;
                        dbedetde2.TrackingValue = new Dalnetix.TrackingDiary.Dao.Contract.Domain.TrackingValue() { Id = trdtonew.Id };

                        EdEntryTrackingEntryDao.Save(dbedetde2);
                    }
                }
                else
                {
                    // Delete records as no tracking values are present
                    foreach (var dbedetde2 in dbedetde.ToList())
                    {
                        var carid = dbedetde2.Car.Id;
                        var id = dbedetde2.Id;

                        decimal trvalnew = 0;

                        var trdto = new TrackingValueDto { Field = dbedetde2.TrackingValue.Field };

                        EdEntryTrackingEntryDao.Delete(dbedetde2);

                        // Calculates sum of other entried within one day
                        var dbedetde2other = dbentrytrentry
                            .Where(x => x.Car.Id == carid && x.TrackingValue.Field == trdto.Field && x.Id != id);

                        if (dbedetde2other.Any())
                        {
                            foreach (var itm in dbedetde2other.ToList())
                            {
                                trvalnew += decimal.Parse(itm.Value, CultureInfo.InvariantCulture);
                            }
                        }

                        trdto.Value = trvalnew.ToString(CultureInfo.InvariantCulture);

                        TrackingDiaryService.UpdateTrackingValue(carid, eddto.Date, trdto);
                    }
                }
            }
            else
            {
                CreateTrackingValuesInt(eddto, dbentrytrentry);
            }
        }

        /// <summary>
        /// Retires the deleted entry's links and sends each field's daily sum recomputed from the
        /// other entries. The DTO must carry the CarId and TrackingValues built by DeleteEntry.
        /// </summary>
        [Transaction]
        void DeleteTrackingValues(EdEntryDto eddto)
        {
            // Remove TrackingValues connection to current EdEntry and recount TrackingValue sum if module is active

            // Category values processing (sum)
            var cars = new List<Guid> { eddto.CarId };

            IList<EdEntryTrackingEntry> dbentrytrentry = EdEntryTrackingEntryDao.SearchEntry(eddto.Date, null, cars);

            foreach (var tval in eddto.TrackingValues)
            {
                var tvalreq = new TrackingValueDto
                {
                    Field = tval.Field,
                    Value = "0"
                };

                // Only this car's links were loaded, so matching the field is enough. The entry's
                // own links are flagged Deleted and the rest are summed. With others of 4 and 6,
                // the sum is "10".
                foreach (EdEntryTrackingEntry entrtrevalue in dbentrytrentry)
                {
                    if (entrtrevalue.TrackingValue.Field == tval.Field)
                    {
                        if (entrtrevalue.EdEntry.Id == eddto.Id)
                        {
                            // Modify isDeleted
                            entrtrevalue.Flag = ObjectState.Deleted;
                            EdEntryTrackingEntryDao.Save(entrtrevalue);
                        }
                        else
                        {
                            tvalreq.Value = (decimal.Parse(tvalreq.Value, CultureInfo.InvariantCulture) + decimal.Parse(entrtrevalue.Value, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }

                TrackingDiaryService.UpdateTrackingValue(eddto.CarId, eddto.Date, tvalreq);
            }
        }

        #endregion

        #region Upvalues
        /// <summary>
        /// Reconciles stored up values by item id and returns only the ones left active. Example:
        /// stored A and B, sent A and C. A is updated, B is deleted, C is created, and A and C are
        /// returned.
        /// </summary>
        [Transaction]
        List<EdUpValueDto> ModifyUpValues(EdEntryDto eddto)
        {
            List<EdUpValueDto> rernewedupv = new List<EdUpValueDto>();

            var upvalues = UpValueDao.Search(eddto.Id, false);

            foreach (var upvalue in upvalues)  // Delete old values
            {
                var dtoupv = eddto.UpValues.FirstOrDefault(x => x.Item.Id == upvalue.Item.Id);

                if (dtoupv != null)  // Values - update
                {
                    // A matched value is set Active again, so a value deleted earlier comes back.
                    upvalue.Flag = ObjectState.Active;
                    upvalue.Value = dtoupv.Value;
                    var edupv = UpValueDao.Save(upvalue) as EdUpValue;
                    rernewedupv.Add(edupv.CreateDto());
                }
                else // Values - delete
                {
                    upvalue.Flag = ObjectState.Deleted;
                    UpValueDao.Save(upvalue);
                }
            }

            foreach (var dtoupv in eddto.UpValues)  // New values
            {
                if (upvalues.FirstOrDefault(x => x.Item.Id == dtoupv.Item.Id) == null)
                {
                    EdUpValue upv = new EdUpValue();
                    upv.Value = dtoupv.Value;
                    upv.Entry = eddto.Id;
                    // New values are owned by the current user, not by the diary owner.
                    upv.Owner = new Dalnetix.Common.Domain.User(SecurityService.CurrentUser.Id);
                    if (dtoupv.Item != null && dtoupv.Item.Id != Guid.Empty)
                    {
                        upv.Item = new Dalnetix.Common.Domain.UpItem() { Id = dtoupv.Item.Id };
                    }
                    else
                    {
                        // A new value without an item id aborts the method with a plain Exception.
                        throw new Exception($"Value {dtoupv.Value} has no UpItem set");
                    }

                    var insupv = UpValueDao.Save(upv) as EdUpValue;
                    rernewedupv.Add(insupv.CreateDto());
                }
            }

            return rernewedupv;
        }
        #endregion

        #region misc.
        /// <summary>
        /// Converts an amount into the primary currency valid on targetDate and rounds it to 2
        /// decimals. Same currency returns the amount unchanged.
        /// </summary>
        [Transaction]
        decimal GetAmountInPrimaryCurrencyForDate(decimal origAmount, string origCurrencyCode, DateTime targetDate)
        {
            var origCurr = AbstractEnumerationTable<CurrencyTypes, CurrencyDto>.ET[origCurrencyCode];
            var targetCurr = AbstractEnumerationTable<CurrencyTypes, CurrencyDto>.ET.GetPrimaryCurrencyForDate(targetDate);

            if (origCurr.Code.Equals(targetCurr.Code)) // no need to convert same currency
            {
                return origAmount;
            }

            var currlist = ExchangeRateDao.Search(targetDate, targetCurr.Code);
            decimal rate = 1;
            if (origCurrencyCode.Equals(targetCurr.Code))
            {
                rate = 1;
            }
            else
            {
                // Only a rate stored directly from the source currency to the target currency for
                // that date is used. When none exists, rate stays 1 and only rounding is applied.
                var dbitem = currlist.FirstOrDefault(x => x.CurrencyFrom == origCurrencyCode && x.CurrencyTo == targetCurr.Code);
                if (dbitem != null)
                {
                    rate = dbitem.Rate;
                }
            }

            // Math.Round on decimal rounds midpoints to even: 100 at a rate of 1.2345 gives
            // 123.45, and 10.005 at a rate of 1 gives 10.00.
            return Math.Round(origAmount * rate, 2);
        }
        #endregion
        #endregion
    }
}
