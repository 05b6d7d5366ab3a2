/*
 * Wraps one expense diary (a DiaryBO) and adds the web layer's rules for reading, reviewing,
 * approving, moving and exporting its entries. The instance methods all work on the single _diary
 * field, which one of the two constructors loads. Entry changes go through saveEntry, which saves
 * the entry and then updates the diary's totals. Static helpers cover per-user and per-org-unit
 * work: period lists, money-transfer review, status mapping, VAT splitting and fixed-width SCALA
 * exports. System settings are read through a lazily loaded SystemInfoVO, cached for the life of
 * the instance.
 */
using dalnetix.Core.Objects.Tracking;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Objects;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using Microsoft.Data.SqlClient;
using System.Drawing;
using System.Text;
using welvolor.dalnetix.Core.Objects;
using System.Linq;

using Welvolor.Dalnetix.Client.Web.DalnetixWEB.VO;
using TelsaVio.Data.Sql.Finance.ExpenseDiary;
using dalnetix.Core.Values.Tracking;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using StaticLists = TelsaVio.Core.Objects.StaticLists;
using PeriodBO = TelsaVio.Core.Objects.Finance.ExpenseDiary.PeriodBO;


namespace Welvolor.Dalnetix.Client.Web.DalnetixWEB.BRO
{
    public class FinanceBRO
    {
        #region Constructors
        /// <summary>
        /// Serilog logger tagged with this class. Every catch block below logs here first and then
        /// rethrows a wrapped exception.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<FinanceBRO>();

        /// <summary>
        /// Backing store for the SystemInfo property. It stays null until the first read and is
        /// then reused by every later call on this instance.
        /// </summary>
        private TelsaVio.Core.Values.SystemInfoVO _systemInfo;
        #endregion

        #region Fields
        /// <summary>
        /// The diary that every instance member reads and changes. The Guid-id constructor replaces
        /// this default instance, so code must not keep references taken before construction ends.
        /// </summary>
        private readonly DiaryBO _diary = new DiaryBO();
        #endregion



        #region Constructors
        /// <summary>
        /// Finds the diary for the given user and period. When none exists, the instance is left
        /// holding a new, unsaved diary (DiaryIsNew is true) and related objects are not loaded, so
        /// owner-based getters may find empty data.
        /// </summary>
        public FinanceBRO(Guid pUser, Guid pPeriod)
        {
            _diary.find(new UserVO(pUser), new PeriodVO(pPeriod));
            _diary.ensureLoaded(true);
            if (_diary.Values.IsNew)
                return;
            populateRelatedObjects();
        }

        /// <summary>
        /// Loads a known diary by id and always loads its related objects. moveEntries uses this
        /// constructor to reach an entry's source diary.
        /// </summary>
        public FinanceBRO(Guid pDiaryId)
        {
            _diary = new DiaryBO(new DiaryVO(pDiaryId));
            _diary.ensureLoaded();
            populateRelatedObjects();
        }
        #endregion

        #region static functions
        /// <summary>
        /// Returns the diary BO whether or not find succeeded. Callers must check Values.IsNew
        /// themselves, because the bool that find returns is dropped here.
        /// </summary>
        public static DiaryBO findDiaryForUserAndPeriod(UserVO pUser, PeriodVO pPeriod)
        {
            DiaryBO diary = new DiaryBO();
            diary.find(pUser, pPeriod);
            return diary;
        }
        #endregion

        #region private functions
        /// <summary>
        /// Builds temporary BOs around the diary's own Period, Owner, Person and CostCenter objects
        /// and loads them. The getters below read those same objects. The cost center step is
        /// skipped when the owner has none.
        /// </summary>
        private void populateRelatedObjects()
        {
            new PeriodBO(_diary.Values.Period).ensureLoaded();
            new UserBO(_diary.Values.Owner).findDeactivatedWithDetails();
            new PersonBO(_diary.Values.Owner.Person).findDeactivated();
            if (_diary.Values.Owner.CostCenter != null)
            {
                new CostCenterBO(_diary.Values.Owner.CostCenter).findDeactivated();
            }
        }
        #endregion

        #region Properties
        public DiaryVO Diary
        {
            get { return _diary.Values; }
        }

        public DiaryBO DiaryBO
        {
            get { return _diary; }
        }

        public bool DiaryIsNew
        {
            get { return _diary.Values.IsNew; }
        }
        /// <summary>
        /// Runs a database query on every read: it lists the owner's diaries and checks whether the
        /// first Completed one has this diary's period. It is false when either period is missing.
        /// </summary>
        public bool IsFirstCompleteDiary
        {
            get
            {
                PeriodVO firstCompleted = getFirstCompleteForUser();
                if (_diary.Values.Period != null && firstCompleted != null)
                    return _diary.Values.Period.Id.Equals(firstCompleted.Id);
                return false;
            }
        }

        /// <summary>
        /// Returns an empty string when the owner has no loaded Details, so callers never see null
        /// for a missing details record.
        /// </summary>
        public string CreditCardNo
        {
            get
            {
                if (_diary.Values.Owner.Details == null)
                    return "";
                return _diary.Values.Owner.Details.CreditCardNo;
            }
        }

        public UserVO DiaryOwner
        {
            get { return _diary.Values.Owner; }
        }


        /// <summary>
        /// Formats the name as "LastName FirstName" with one space. It returns an empty string when
        /// the owner or person is missing.
        /// </summary>
        public string OwnerName
        {
            get
            {
                if (_diary.Values.Owner?.Person == null)
                    return "";
                return _diary.Values.Owner.Person.LastName + " " + _diary.Values.Owner.Person.FirstName;
            }
        }

        public string OwnerLastName
        {
            get
            {
                if (_diary.Values.Owner == null || _diary.Values.Owner.Person == null)
                    return "";
                return _diary.Values.Owner.Person.LastName;
            }
        }

        public string PersonalNo
        {
            get
            {
                if (_diary.Values.Owner.Details == null)
                    return "";
                return _diary.Values.Owner.Details.PersonalNo;
            }
        }

        public string CostCenterNo
        {
            get
            {
                if (_diary.Values.Owner.CostCenter != null)
                    return _diary.Values.Owner.CostCenter.No;
                return "";
            }
        }

        public DateTime PeriodDateStart
        {
            get { return _diary.Values.Period.DateStart; }
        }

        public string PeriodTitle
        {
            get { return _diary.Values.Period.Title; }
        }

        public DiaryVO.DiaryStatus DiaryStatus
        {
            get { return _diary.Values.Status; }
        }

        public DiaryVO.DiaryMoneyTransferStatus MoneyTransferStatus
        {
            get { return _diary.Values.MoneyTransferStatus; }
        }
        public bool HasReviewedTransfers
        {
            get { return _diary.HasReviewedTransfers; }
        }

        public DateTime PeriodEnd
        {
            get { return _diary.Values.Period.DateEnd; }
        }

        public string CarLicenceNo
        {
            get
            {
                if (_diary.Values.Owner.Details == null)
                    return "";
                return _diary.Values.Owner.Details.CarLicenceNo;
            }
        }

        public string Currency
        {
            get { return _diary.Values.Currency; }
        }

        public double OpeningBalance
        {
            get { return _diary.Values.OpeningBalance; }
        }

        public double ClosingBalance
        {
            get { return _diary.Values.ClosingBalance; }
        }

        public string PaymentNoCash
        {
            get { return _diary.Values.PaymentNoCash; }
        }

        public string PaymentNoVisa
        {
            get { return _diary.Values.PaymentNoVisa; }
        }
        #endregion

        #region static functions


        /// <summary>
        /// Gives each known entry status a background colour. Unknown and any other status get
        /// Color.Empty, which callers can treat as no colour.
        /// </summary>
        public static Color getColorForStatus(EntryVO.EntryStatus pStatus)
        {
            if (pStatus == EntryVO.EntryStatus.Ok)
                return Color.LightGreen;
            if (pStatus == EntryVO.EntryStatus.Modified)
                return Color.LightSalmon;
            if (pStatus == EntryVO.EntryStatus.Moved)
                return Color.LightPink;
            if (pStatus == EntryVO.EntryStatus.Deleted)
                return Color.LightGray;
            if (pStatus == EntryVO.EntryStatus.Added)
                return Color.LightYellow;
            if (pStatus == EntryVO.EntryStatus.Hold)
                return Color.OrangeRed;

            return Color.Empty;
        }

        /// <summary>
        /// Matches case-insensitively through ToUpper, so "ok" and "Ok" both give Ok. Hold has no
        /// key here and, like any unmatched text, maps to Unknown. A null key throws.
        /// </summary>
        public static EntryVO.EntryStatus mapStatusKey(string pKey)
        {
            if (pKey.ToUpper().Equals("OK"))
                return EntryVO.EntryStatus.Ok;
            if (pKey.ToUpper().Equals("MODIFIED"))
                return EntryVO.EntryStatus.Modified;
            if (pKey.ToUpper().Equals("MOVED"))
                return EntryVO.EntryStatus.Moved;
            if (pKey.ToUpper().Equals("DELETED"))
                return EntryVO.EntryStatus.Deleted;
            if (pKey.ToUpper().Equals("ADDED"))
                return EntryVO.EntryStatus.Added;

            return EntryVO.EntryStatus.Unknown;
        }

        /// <summary>
        /// Turns a status into display text. Hold and every status not listed return "Unknown".
        /// </summary>
        public static string getTextForStatus(EntryVO.EntryStatus pStatus)
        {
            if (pStatus == EntryVO.EntryStatus.Ok)
                return "Ok";
            if (pStatus == EntryVO.EntryStatus.Modified)
                return "Modified";
            if (pStatus == EntryVO.EntryStatus.Moved)
                return "Moved";
            if (pStatus == EntryVO.EntryStatus.Deleted)
                return "Deleted";
            if (pStatus == EntryVO.EntryStatus.Added)
                return "Added";
            return "Unknown";
        }

        public static ArrayList getOrgUnitLinesList()
        {
            return StaticLists.OrgUnitSL.Instance.Lines;
        }

        /// <summary>
        /// Shortcut that always asks for all periods (pShowAllPeriods = true).
        /// </summary>
        public static ArrayList getPeriodsForUser(Guid pUserId, out string pFirstCompletedPeriod)
        {
            return getPeriodsForUser(pUserId, true, out pFirstCompletedPeriod);
        }

        public static void reviewAllDiariesTransferStatus(OrgUnitVO pOrgUnit, PeriodVO pPeriod, UserVO pUser)
        {
            DiaryBO.reviewAllDiariesTransferStatus(pOrgUnit, pPeriod, pUser, false);
        }

        /// <summary>
        /// Lists one ExpenseDiaryPeriodVO per period of the user, with the diary status and whether
        /// money transfers are unreviewed. The out value is the title of the period to preselect:
        /// the newest Completed diary. If none exists, it is the oldest Open diary newer than the
        /// newest Reviewed one. If that is not found either, it is the period that contains today,
        /// or it stays empty.
        /// </summary>
        public static ArrayList getPeriodsForUser(Guid pUserId, bool pShowAllPeriods, out string pFirstCompletedPeriod)
        {
            ArrayList periods = new ArrayList();
            // One DiaryBO is reused for every period, and each find call overwrites its values
            // before they are read.
            DiaryBO diary = new DiaryBO();
            DiaryVO.DiaryStatus diaryStatus = DiaryVO.DiaryStatus.Unknown;
            UserVO user = new UserVO(pUserId);
            ExpenseDiaryPeriodVO periodVO = null;
            pFirstCompletedPeriod = "";

            bool bFindFirstUncompleted = false;
            bool bFirstCompletedFound = false;
            PeriodVO firstUncompletedPeriod = null;
            ArrayList arrPeriods = PeriodBO.listForUser(user, pShowAllPeriods);
            // Walks from newest to oldest, so the first Completed diary met is the newest one.
            foreach (PeriodVO period in arrPeriods.Cast<PeriodVO>().OrderByDescending(p => p.DateStart))
            {
                if (diary.find(user, period) && !diary.Values.IsNew && diary.Values.IsLoaded)
                {
                    diaryStatus = diary.Values.Status;
                    if (!bFirstCompletedFound && diaryStatus == DiaryVO.DiaryStatus.Completed)
                    {
                        bFirstCompletedFound = true;
                        pFirstCompletedPeriod = period.Title;
                    }
                    // Once a Reviewed diary is met, Open diaries further back no longer replace
                    // firstUncompletedPeriod. The candidate therefore ends as the oldest Open
                    // diary newer than the newest Reviewed one.
                    if (!bFindFirstUncompleted && diaryStatus == DiaryVO.DiaryStatus.Reviewed)
                        bFindFirstUncompleted = true;
                    if (!bFindFirstUncompleted && diaryStatus == DiaryVO.DiaryStatus.Open)
                        firstUncompletedPeriod = period;

                    periodVO = new ExpenseDiaryPeriodVO(period, diaryStatus);
                    // A MoneyTransferStatus of Unknown marks the period as having transfers still
                    // to review.
                    periodVO.ContainsNotReviewedTransfers = diary.Values.MoneyTransferStatus == DiaryVO.DiaryMoneyTransferStatus.Unknown;
                }
                else
                {
                    // A period with no saved diary gets status Unknown, and its transfer flag is
                    // not set.
                    periodVO = new ExpenseDiaryPeriodVO(period, DiaryVO.DiaryStatus.Unknown);
                }


                // Inserting at the front undoes the descending walk, so the returned list runs
                // from oldest to newest. For example, visiting C, B, A in that order gives A, B,
                // C.
                periods.Insert(0, periodVO);
            }
            
            if (string.IsNullOrEmpty(pFirstCompletedPeriod))
            {
                // The fallback applies only if a Reviewed diary was seen and an Open diary newer
                // than it exists.
                if (firstUncompletedPeriod != null && bFindFirstUncompleted)
                {
                    pFirstCompletedPeriod = firstUncompletedPeriod.Title;
                }
                else
                {
                    // Searches the unsorted source list for the period whose range contains today,
                    // inclusive.
                    PeriodVO notFinishedPeriod = arrPeriods.Cast<PeriodVO>().FirstOrDefault(p => p.IsValidInclusive(DateTime.Today));
                    if (notFinishedPeriod != null)
                    {
                        pFirstCompletedPeriod = notFinishedPeriod.Title;
                    }
                }
            }

            return periods;
        }

        /// <summary>
        /// Lists the periods an entry may be moved into. It skips periods that end before the entry
        /// date, skips the entry's own period, and skips periods whose primary currency at their
        /// start differs from the entry currency. Cash entries may go only to Completed or Open
        /// diaries. Other entries may go only to periods flagged as having unreviewed transfers.
        /// </summary>
        public static List<ExpenseDiaryPeriodVO> getPeriodsForMoveEntry(EntryVO pEntry)
        {
            //load objects referenced to entry
            new EntryBO(pEntry).ensureLoaded();
            // Loads the owning diary so that Owner, Period and their Ids used below are filled.
            new DiaryBO(pEntry.Diary).ensureLoaded();
            bool isCashEntry = EDPaymentTypeBO.IsCash(pEntry.PaymentType);

            List<ExpenseDiaryPeriodVO> periodsWithMoneyTransfers = new List<ExpenseDiaryPeriodVO>();

            string firstCompletedPeriod = "";
            foreach (ExpenseDiaryPeriodVO periodVO in getPeriodsForUser(pEntry.Diary.Owner.Id, out firstCompletedPeriod))
            {
                if (pEntry.Date > periodVO.PeriodDateEnd)
                    continue;

                if (pEntry.Diary.Period.Id == periodVO.Id)
                    continue;
                if (!pEntry.Currency.Equals(getPrimaryCurrencyForDate(periodVO.PeriodDateStart).Code))
                    continue;
                if (isCashEntry)
                {
                    if (periodVO.DiaryStatus == DiaryVO.DiaryStatus.Completed || periodVO.DiaryStatus == DiaryVO.DiaryStatus.Open)
                        periodsWithMoneyTransfers.Add(periodVO);
                }
                else
                {
                    // A null flag, as on periods without a diary, counts as not eligible.
                    if (periodVO.ContainsNotReviewedTransfers.HasValue && periodVO.ContainsNotReviewedTransfers.Value)
                        periodsWithMoneyTransfers.Add(periodVO);
                }
            }

            return periodsWithMoneyTransfers;
        }


        /// <summary>
        /// Returns true only when every entry's diary has no reviewed transfers and is Completed or
        /// Reviewed. An empty list returns true, and a null list throws.
        /// </summary>
        public static bool areAllTransfersEditable(List<EntryVO> pEntries)
        {
            if (pEntries == null)
                throw new Exception("Passing empty collection to check wheather are entries editable!");
            foreach(EntryVO v in pEntries)
            {
                new EntryBO(v).ensureLoaded();
                DiaryBO diary = new DiaryBO(v.Diary);
                diary.ensureLoaded();
                // Loads each entry and its diary before the check, so the rule reads fresh Status
                // and HasReviewedTransfers values.
                if (!(!diary.HasReviewedTransfers &&
                    (v.Diary.Status == DiaryVO.DiaryStatus.Completed || v.Diary.Status == DiaryVO.DiaryStatus.Reviewed)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps the entries that pass the same diary rule as areAllTransfersEditable. When the
        /// system flag disables car-expense editing, entries whose type key is in the tracking
        /// module's car expense list are also dropped. The order of the input is kept.
        /// </summary>
        public List<EntryVO> filterEditableTransfers(List<EntryVO> pEntries)
        {
            if (pEntries == null)
                throw new Exception("Passing empty collection to filter editable transfers!");

            List<EntryVO> retVal = new List<EntryVO>();

            foreach (EntryVO v in pEntries)
            {
                new EntryBO(v).ensureLoaded();
                DiaryBO diary = new DiaryBO(v.Diary);
                diary.ensureLoaded();
                bool editable = !diary.HasReviewedTransfers &&
                    (v.Diary.Status == DiaryVO.DiaryStatus.Completed || v.Diary.Status == DiaryVO.DiaryStatus.Reviewed);

                if (SystemInfo.ED_EllWeb_DisableCarExpensesEditation &&
                    ModuleSettingBO.Load<TrackingDiaryModuleSetting>().CarExpensesList.Contains(v.Type.TypeKey))
                {
                    editable = false;
                }

                if (editable)
                    retVal.Add(v);
            }            

            return retVal;
        }

        public static List<UserVO> getUsersWithNotReviewedMoneyTransfer(OrgUnitVO pOrgUnit, PeriodVO pPeriod)
        {
            return DiaryBO.getUsersWithNotReviewedMoneyTransfer(pOrgUnit, pPeriod);
        }

        /// <summary>
        /// Turns the periods that DiaryBO reports into ExpenseDiaryPeriodVOs. Any failure is logged
        /// and rethrown wrapped, so the null local is never used.
        /// </summary>
        public static List<ExpenseDiaryPeriodVO> getPeriodsWithNotReviewedMoneyTrasfer(OrgUnitVO pOrgUnit, bool pShowAllPeriods)
        {
            List<PeriodVO> periodsWithNotReviewedMoneyTransfers = null;
            try
            {
                periodsWithNotReviewedMoneyTransfers = TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO.getPeriodsWithNotReviewedMoneyTrasfer(pOrgUnit, pShowAllPeriods);

            }
            catch (Exception e)
            {
                Log.Error(e,"Could not return periods with not reviewed money transfers!");
                throw new Exception("Could not return periods with not reviewed money transfers!", e);
            }


            return periodsWithNotReviewedMoneyTransfers.Select(period => new ExpenseDiaryPeriodVO(period)).ToList();
        }

        public static void approveAllForBUAndPeriod(OrgUnitVO pOrgUnit, PeriodVO pPeriod, UserVO pChangeUser)
        {
            approveAllForBUAndPeriod(pOrgUnit, pPeriod, EntryVO.EntryApproved.Yes, pChangeUser);
        }

        public static void refuseAllForBUAndPeriod(OrgUnitVO pOrgUnit, PeriodVO pPeriod, UserVO pChangeUser)
        {
            approveAllForBUAndPeriod(pOrgUnit, pPeriod, EntryVO.EntryApproved.No, pChangeUser);
        }

        /// <summary>
        /// Sets one approval value on every money-transfer entry of the org unit and period. The
        /// loop stops at the first exception, and entries already handled are not undone here.
        /// </summary>
        private static void approveAllForBUAndPeriod(OrgUnitVO pOrgUnit, PeriodVO pPeriod, EntryVO.EntryApproved pApproved, UserVO pChangeUser)
        {
            try
            {
                List<TelsaVio.Core.Values.Finance.ExpenseDiary.EntryVO> moneyTransfers = DiaryBO.getMoneyTransferEntries(pOrgUnit, pPeriod);
                foreach (TelsaVio.Core.Values.Finance.ExpenseDiary.EntryVO entry in moneyTransfers)
                {
                    EntryBO entryBO = new EntryBO(entry);
                    entryBO.approve(pApproved, pChangeUser);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not set approve state to all entries!");
                throw new Exception("Could not set approve state to all entries!", e);
            }
        }

        /// <summary>
        /// Returns the money-transfer entries with owner, diary and links loaded.
        /// allMoneyTransfersReviewed goes false as soon as any entry's diary lacks reviewed
        /// transfers. existsMoneyTransferReviewable goes true when such a diary is also Completed
        /// or Reviewed. An empty result leaves them true and false.
        /// </summary>
        public static List<EntryVO> getMoneyTransferEntries(OrgUnitVO pOrgUnit, PeriodVO pPeriod, out bool allMoneyTransfersReviewed, out bool existsMoneyTransferReviewable)
        {
            List<EntryVO> entriesMoveTransfer = DiaryBO.getMoneyTransferEntries(pOrgUnit, pPeriod);
            allMoneyTransfersReviewed = true;
            existsMoneyTransferReviewable = false;

            foreach (EntryVO ent in entriesMoveTransfer)
            {
                DiaryBO diaryBO = new DiaryBO(ent.Diary);
                diaryBO.ensureLoaded();
                new UserBO(ent.Diary.Owner).findDeactivatedWithDetails();

                EntryBO entryBO = new EntryBO(ent);
                entryBO.linkReferencedObjects();
                if (!diaryBO.HasReviewedTransfers)
                {
                    allMoneyTransfersReviewed = false;
                    if (ent.Diary.Status == DiaryVO.DiaryStatus.Completed || ent.Diary.Status == DiaryVO.DiaryStatus.Reviewed)
                    {
                        existsMoneyTransferReviewable = true;
                    }
                }
            }

            return entriesMoveTransfer;
        }

        /// <summary>
        /// Returns the period of the first Completed diary in the order listForOwner gives, or null
        /// if there is none.
        /// </summary>
        private PeriodVO getFirstCompleteForUser()
        {
            try
            {
                foreach (DiaryVO diary in DiaryBO.listForOwner(_diary.Values.Owner))
                {
                    if (diary.Status == DiaryVO.DiaryStatus.Completed)
                        return diary.Period;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not sort diary items!");
                throw new Exception("Could not sort diary items!", e);
            }
            return null;
        }

        /// Method returns whether is diary in reviewed state.
        /// There cannot be unknown entries
        /// in reviewed state.
        public bool isDiaryReviewed()
        {
            // Looks only at cash entries. A single Unknown entry is enough to make the diary count
            // as not reviewed.
            foreach (EntryVO entry in _diary.DiaryCashEntries)
            {
                // the bill is in unknown state
                if (entry.Status == EntryVO.EntryStatus.Unknown)
                    return false;
            }
            return true;
        }

        /// Method returns whether all entries in unknown state
        /// are approved by audit.
        public bool areAllUnknownEntriesApproved()
        {
            // Entries that are still Unknown pass only when Approved is Yes. Entries in any other
            // status are ignored.
            foreach (EntryVO entry in _diary.DiaryCashEntries)
            {
                // ostatni musi byt schvaleny auditorem
                if (entry.Status == EntryVO.EntryStatus.Unknown && entry.Approved != EntryVO.EntryApproved.Yes)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Collects the cash entries with Hold status in their current list order.
        /// </summary>
        public List<EntryVO> getHoldCashEntries()
        {
            List<EntryVO> retVal = new List<EntryVO>();
            foreach (EntryVO entry in _diary.DiaryCashEntries)
            {
                if (entry.Status == EntryVO.EntryStatus.Hold)
                    retVal.Add(entry);
            }
            return retVal;
        }

        /// <summary>
        /// True when there are no cash expenses, or when at least one of the cash and Visa payment
        /// numbers is non-empty.
        /// </summary>
        public bool isPayNoFilled()
        {
            return (_diary.CashExpenses.Count <= 0) || 
                (PaymentNoCash.Length != 0 || PaymentNoVisa.Length != 0);
        }

        /// <summary>
        /// When pPayNoFilled is set, a missing payment number fails the check before any entry is
        /// looked at.
        /// </summary>
        public bool isDiaryReviewed(bool pPayNoFilled)
        {
            if (pPayNoFilled && (!isPayNoFilled()))
                return false;

            return isDiaryReviewed();
        }

        /// <summary>
        /// Any cash entry with approval Unknown makes the diary not approved. Both Yes and No count
        /// as decided.
        /// </summary>
        public bool isDiaryApproved()
        {
            foreach (EntryVO entry in _diary.DiaryCashEntries)
            {
                // the bill is in unapproved state
                if (entry.Approved == EntryVO.EntryApproved.Unknown)
                    return false;
            }
            return true;
        }
      
        public List<EntryVO> findDiaryEntries()
        {
            // Sorts the shared DiaryEntries list in place, so everything that later reads _diary
            // sees the new order, and then returns the cash entries.
            _diary.DiaryEntries.Sort(new EntryVO.EntryTypeNoSortComparer());
            return _diary.DiaryCashEntries;
        }

        public List<EntryVO> findDiaryEntriesExpenses()
        {
            _diary.DiaryEntries.Sort(new EntryVO.EntryTypeNoSortComparer());
            return _diary.CashExpenses;
        }

        
        public List<EntryVO> findDiaryEntriesIncomes()
        {
            _diary.DiaryEntries.Sort(new EntryVO.EntryTypeNoSortComparer());
            return _diary.Icomes;
        }


        /// <summary>
        /// Returns 0 unless the ED_PL_Customisation flag is set. With it set, the method sums
        /// AmountGross over exportable cash expenses whose PaidVisa equals pPaidVisa. For example,
        /// with Visa expenses of 30 and 20 and a cash one of 10, true gives 50.
        /// </summary>
        public double CalculateExpensesByPayType(bool pPaidVisa)
        {
            double sum = 0.0;
            if (SystemInfo.ED_PL_Customisation)
            foreach (EntryVO expense in _diary.CashExpenses)
            {
                if (isEntryExportable(expense) && expense.PaidVisa == pPaidVisa)
                    sum += expense.AmountGross;
            }
            return sum;
        }


        /// <summary>
        /// Returns the result of ensureLoaded. Exceptions are logged and rethrown wrapped.
        /// </summary>
        public static bool loadEntry(EntryVO pVO)
           {
            try
            {
            
                EntryBO entry = new EntryBO(pVO);
                return entry.ensureLoaded();
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not find entry!");
                throw new Exception("Could not find entry!", e);
            }
        }

        /// <summary>
        /// Creates a new entry of the same type in this diary, copies the source into it and marks
        /// it Added, so it counts as a user addition.
        /// </summary>
        public EntryVO cloneEntry(EntryVO pEntry)
        {
            EntryBO newEntry = _diary.CreateNewEntry(pEntry.Type, null, null, true);
            if (newEntry != null)
            {
                newEntry.CloneFrom(pEntry);
                newEntry.Values.Status = EntryVO.EntryStatus.Added;
            }
            return newEntry.Values;
        }

        /// <summary>
        /// Copies approval data and sets Added for every non-cash entry, and for cash entries only
        /// when the target diary is Completed. Otherwise the clone keeps the status that CloneFrom
        /// gave it.
        /// </summary>
        public static EntryVO cloneEntryInDiary(EntryVO pEntry, DiaryBO pDiary)
        {
            EntryBO newEntry = pDiary.CreateNewEntry(pEntry.Type, null, null, true);
            newEntry.CloneFrom(pEntry);

            bool isCashEntry = EDPaymentTypeBO.IsCash(pEntry.PaymentType);

            if ((isCashEntry) && (pDiary.Values.Status == DiaryVO.DiaryStatus.Completed) || !isCashEntry)
            {
                newEntry.Values.Approved = pEntry.Approved;
                newEntry.Values.ApprovedBy = pEntry.ApprovedBy;
                newEntry.Values.ApproveDate = pEntry.ApproveDate;
                newEntry.Values.Status = EntryVO.EntryStatus.Added;
            }
            return newEntry.Values;
        }

        /// <summary>
        /// Reviews every cash entry in sorted order and returns how many were changed. The
        /// ReviewAllForApprovedOnly system flag decides whether approval is required.
        /// </summary>
        public int reviewAllEntries(string pReviewNotePrefix, UserVO pChangeUser)
        {
            int iRetVal = 0;
            try
            {
                foreach (EntryVO entry in findDiaryEntries())
                {
                    if (reviewEntry(new EntryBO(entry), SystemInfo.ReviewAllForApprovedOnly, pReviewNotePrefix, pChangeUser))
                        iRetVal++;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not review all entries!");
                throw new Exception("Could not review all entries!", e);
            }
            return iRetVal;
        }

        /// Metoda vypocita cenu bez DPH a castku DPH
        /// 
        public static void calculateVATAmounts(double pAmount, double pVAT, out double pAmountNet, out double  pAmountVAT)
        {
            // A negative VAT rate is treated as 0, which gives an AmountVAT of 0 and an AmountNet
            // equal to the full amount.
            if (pVAT < 0)
                pVAT = 0;

            // Splits a gross amount using the ratio VAT/(100+VAT). For 120 at 20%: the ratio is
            // 20/120, VAT is round(2000)/100 = 20.00 and net is 100.00. Both values are rounded to
            // cents with Math.Round's default banker's rounding, and net is taken from the rounded
            // VAT so the two always add up to the amount.
            double tax = pVAT / (100 + pVAT);
            pAmountVAT = (Math.Round(pAmount * tax * 100) / 100) ;
            pAmountNet = Math.Round((pAmount - pAmountVAT) * 100) / 100;
        }

        /// <summary>
        /// Changes only entries in Unknown status that are approved when approval is required. It
        /// fills VAT from the type default when VAT is NaN, recomputes net and VAT, fills an empty
        /// SAP account, builds the review note, marks the entry Ok and saves it. It returns true
        /// only when the entry was saved.
        /// </summary>
        private static bool reviewEntry(EntryBO entry, bool pHasToBeApproved, string pReviewNotePrefix, UserVO pChangeUser)
        {
            EntryVO entryVO = entry.Values;
            if (entryVO != null && entryVO.Status == EntryVO.EntryStatus.Unknown)
            {
                if (!pHasToBeApproved || (entryVO.Approved == EntryVO.EntryApproved.Yes))
                {
                    string currentPrefix = pReviewNotePrefix ?? "";
                    // With no entry description, Guid.Empty is passed and the lookup falls back to
                    // the type's first detail.
                    ExpenseTypeDetailVO details = getExpenseTypeDetail(entryVO.Type.Id, entryVO.EntryDescription?.Id ?? Guid.Empty);
                    if (details != null && details.DefaultVAT != null)
                    {
                        //if the VAT is not filled in, set the default
                        double VAT = double.IsNaN(entryVO.VAT) ? details.DefaultVAT.Value : entryVO.VAT;
                        double dVAT, dBase;
                        calculateVATAmounts(entryVO.Amount, VAT, out dBase, out dVAT);

                        entryVO.VAT = VAT;
                        entryVO.AmountVAT = dVAT;
                        entryVO.AmountNet = dBase;
                    }


                    if (string.IsNullOrEmpty(entryVO.SapAccount) && details != null && !string.IsNullOrEmpty(details.SapAccount))
                        entryVO.SapAccount = details.SapAccount;

                    // The new note is the prefix followed by ": " and the old note. For example,
                    // "Auto" and "late" give "Auto: late", and a null prefix gives ": late".
                    if (!string.IsNullOrEmpty(entryVO.ReviewNote))
                    {
                        currentPrefix += ": " + entryVO.ReviewNote;
                    }

                    entryVO.Status = EntryVO.EntryStatus.Ok;
                    entryVO.ReviewNote = currentPrefix;
                    entryVO.Reviewer = pChangeUser;
                    entryVO.ReviewDate = DateTime.Now;

                    entry.save(pChangeUser, false);
                    return true;
                }
            }
            return false;
        }

        public static void approve(EntryVO pVO, EntryVO.EntryApproved pApproved, UserVO pChangeUser)
        {
            EntryBO entry = new EntryBO(pVO);
            entry.approve(pApproved, pChangeUser);
        }

        /// <summary>
        /// Approves every cash entry of this diary.
        /// </summary>
        public void approveAllEntries(UserVO pChangeUser)
        {
            approveAll(EntryVO.EntryApproved.Yes, pChangeUser);
        }

        public void refuseAllEntries(UserVO pChangeUser)
        {
            approveAll(EntryVO.EntryApproved.No, pChangeUser);
        }

        /// <summary>
        /// Applies one approval value to every cash entry in sorted order. It stops at the first
        /// failure and leaves earlier entries as they were set.
        /// </summary>
        private void approveAll(EntryVO.EntryApproved pApproved, UserVO pChangeUser)
        {
            try
            {
                foreach (EntryVO entry in findDiaryEntries())
                {
                    EntryBO entryBO = new EntryBO(entry);
                    entryBO.approve(pApproved, pChangeUser);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not set approve state to all entries!");
                throw new Exception("Could not set approve state to all entries!", e);
            }
        }

        /// <summary>
        /// Moves each saved entry to the owner's diary for pPeriod. The source entry is marked
        /// Moved, given pMovedNote and saved through its own diary, so that diary's totals update.
        /// A clone is then saved into the target diary. New entries are skipped.
        /// </summary>
        public void moveEntries(List<EntryVO> pEntries, PeriodVO pPeriod, string pMovedNote, string pTargetNote, UserVO pChangeUser)
        {
            string movedFromIDNote = string.Empty;
            foreach (EntryVO entry in pEntries)
            {
                if(entry.IsNew == false)
                {
                    new EntryBO(entry).ensureLoaded();

                    entry.ReviewNote = pMovedNote;
                    entry.Status = EntryVO.EntryStatus.Moved;
                    entry.Reviewer = pChangeUser;
                    entry.ReviewDate = DateTime.Now;

                    // A FinanceBRO for the entry's source diary is used, so the save and totals
                    // update go to that diary and not to this instance's diary.
                    FinanceBRO sourceDiaryBRO = new FinanceBRO(entry.Diary.Id);
                    sourceDiaryBRO.saveEntry(entry, pChangeUser);
                    // The "[Moved from …]" note is built once, from the first entry moved, and is
                    // reused for every later clone.
                    if (movedFromIDNote == string.Empty)
                    {
                        new DiaryBO(entry.Diary).ensureLoaded();
                        new PeriodBO(entry.Diary.Period).ensureLoaded();

                        movedFromIDNote = "[Moved from " + entry.Diary.Period.Title + "]: " + pTargetNote;
                    }

                    // The target diary is found by the source diary owner's Id, not by this
                    // instance's owner.
                    DiaryBO targetDiary = findDiaryForUserAndPeriod(new UserVO(sourceDiaryBRO.Diary.Owner.Id), pPeriod);
                    EntryVO newEntryMovedVO = cloneEntryInDiary(entry, targetDiary);
                    
                    newEntryMovedVO.ReviewNote = movedFromIDNote;
                    newEntryMovedVO.Reviewer = pChangeUser;
                    newEntryMovedVO.ReviewDate = DateTime.Now;
                    
                    saveEntry(targetDiary, newEntryMovedVO, pChangeUser);
                }
            }
        }

        public static bool isPersonCC(CostCenterVO pVO)
        {
            return new CostCenterBO(pVO).IsPersonCC;
        }

        public static bool isProductCC(CostCenterVO pVO)
        {
            return new CostCenterBO(pVO).IsProductCC;
        }

        /// <summary>
        /// Returns the person cost centers allocated to the entry, leaving out allocations marked
        /// for delete. Each remaining one is checked through a new CostCenterBO.
        /// </summary>
        public static IList<CostCenterVO> GetPersonCostCenters(EntryVO entry)
        {
            return entry.CostCentersList
                .Where(ecc => !ecc.IsForDelete && isPersonCC(ecc.CostCenter))
                .Select(cc => cc.CostCenter)
                .ToList();
        }

        public static IList<CostCenterVO> GetProductCostCenters(EntryVO entry)
        {
            return entry.CostCentersList
                .Where(ecc => !ecc.IsForDelete && isProductCC(ecc.CostCenter))
                .Select(cc => cc.CostCenter)
                .ToList();
        }

        /// <summary>
        /// With pIsPolish set, returns the static list's expenses filtered by payment type.
        /// Otherwise returns a new list holding every expense type, so callers can change it
        /// without touching the static list.
        /// </summary>
        public static List<EntryTypeVO> getExpenses(bool pIsPolish, EDPaymentTypeVO pPaymentType)
        {
            if (pIsPolish)
                return StaticLists.ExpenseDiaryEntryTypeSL.Instance.ExpensesForPaymentType(pPaymentType, null, true);

            List<EntryTypeVO> retVal = new List<EntryTypeVO>();
            foreach (EntryTypeVO type in StaticLists.ExpenseDiaryEntryTypeSL.Instance.Expenses)
            {
                retVal.Add(type);
            }
            return retVal;
        }

        /// <summary>
        /// Exportable means an expense type that is neither Deleted nor Moved and whose type key is
        /// not one of the two excluded keys. CalculateExpensesByPayType uses this test.
        /// </summary>
        public static bool isEntryExportable(EntryVO pVO)
        {
            if ((pVO.Type.IsExpense)
                && (pVO.Status != EntryVO.EntryStatus.Deleted)
                && (pVO.Status != EntryVO.EntryStatus.Moved)
                && !pVO.Type.TypeKey.Equals("EXP_ZSC")
                && !pVO.Type.TypeKey.Equals("EXP_SETTLEMENT")
            )
                return true;
            return false;
        }


        public static CurrencyVO getPrimaryCurrencyForDate(DateTime date)
        {
            return CurrencyBO.getPrimaryCurrencyForDate(date);
        }

        public static CurrencyVO getSecondaryCurrencyForDate(DateTime date)
        {
            return CurrencyBO.getSecondaryCurrencyForDate(date);
        }

        /// <summary>
        /// Returns null when no secondary currency is configured. Otherwise the conversion is done
        /// by CurrencyBO, and the currency object is not used further.
        /// </summary>
        public static double? getAmountInSecondaryCurrencyForDate(double origAmount, string origCurrencyCode, DateTime targetDate, CurrencyVO secondaryCurrency)
        {
            if (secondaryCurrency == null)
            {
                return null;
            }
            
            return CurrencyBO.getAmountInSecondaryCurrencyForDate(origAmount, origCurrencyCode, targetDate);
        }

        /// <summary>
        /// Returns all currencies.
        /// </summary>
        public static List<CurrencyVO> getAllCurrencies()
        {
            return StaticLists.CurrencySL.Instance.List;
        }

        public ArrayList getCCForPersonByInterval(DateTime pDateFrom, DateTime pDateTo)
        {
            return CostCenterBO.listAllocatedForRefObj
                (_diary.Values.Owner, StaticLists.CostCenterGroupSL.Instance.getPersonCCG(), pDateFrom, pDateTo);
        }

        public ArrayList getCCForProductByInterval(DateTime pDateFrom, DateTime pDateTo)
        {
            return CostCenterBO.listAllocatedForRefObj
                (_diary.Values.Owner, StaticLists.CostCenterGroupSL.Instance.getProductCCG(), pDateFrom, pDateTo);
        }

        public static string getTargetNames(EntryVO pVO)
        {
            EntryBO entry = new EntryBO(pVO);
            return entry.getTargetNames();
        }

        public static double[] listVATs()
        {
            return DiaryBO.listVATs();
        }

        public static EntryTypeVO getEntryTypeById(Guid pId)
        {
            return StaticLists.ExpenseDiaryEntryTypeSL.Instance.getItemById(pId);
        }

        /// <summary>
        /// Returns null for an empty id. Otherwise it loads the detail for that type from the
        /// static entry type list.
        /// </summary>
        public static ExpenseTypeDetailVO getExpenseTypeDetail(Guid pExpTypeId)
        {
            if (pExpTypeId == Guid.Empty)
                return null;
            EntryTypeBO et = new EntryTypeBO(StaticLists.ExpenseDiaryEntryTypeSL.Instance.getItemById(pExpTypeId));
            et.loadExpenseTypeDetail();
            return et.Values.ExpenseTypeDetail;
        }

        /// <summary>
        /// Prefers the type's detail whose Description Id matches descId. A null or empty descId
        /// never matches, so it falls back to the first detail, or to null when the type has none
        /// or is unknown.
        /// </summary>
        public static ExpenseTypeDetailVO getExpenseTypeDetail(Guid pExpTypeId, Guid? descId)
        {
            StaticLists.ExpenseDiaryEntryTypeSL.Instance.LoadDetails();
            EntryTypeVO entryType = StaticLists.ExpenseDiaryEntryTypeSL.Instance.getItemById(pExpTypeId);
            if (entryType == null)
            {
                return null;
            }

            ExpenseTypeDetailVO ret = entryType.ExpenseTypeDetailList.Find(p => descId != null && descId != Guid.Empty && p.Description != null && p.Description.Id == descId.Value);
            if (ret != null)
                return ret;
            return entryType.ExpenseTypeDetailList.FirstOrDefault();
        }

        /// <summary>
        /// Gets the org unit by id, or if the id is unknown, the user's line on the given date. It
        /// then returns the fixed account string set for that unit's IdNo3. CARDIO is resolved
        /// further by the owner's sub-unit, and unlisted or missing codes give an empty string.
        /// </summary>
        public string getAccountNumberForBU(Guid pBUId, Guid userId, DateTime date)
        {
            OrgUnitVO ouVO = StaticLists.OrgUnitSL.Instance.getUnitById(pBUId);
            if (ouVO == null)
            {
                ouVO = findLineForUserAndDate(userId, date);
            }
           
            switch (ouVO?.IdNo3 ?? string.Empty)
            {
                case "CARDIO": return getAccountNumberForCardio();
                case "RETAIL":
                case "PROMOCJA APTECZNA":
                case "KAM APT":
                case "KAM SZP": return "217234104";
                case "GASTRO": return "217234101";
                case "URO":
                case "SPECJALISTYCZNY": return "217234102";
                case "PAIN":
                    return "217234107";
                default: return "";
            }
        }

        /// <summary>
        /// Reads the IdNo3 of the first org-unit link on the diary owner's person. Any of the ten
        /// CARDIO sub-codes gives one account, and anything else gives an empty string.
        /// </summary>
        private string getAccountNumberForCardio()
        {
            BEOrgUnitVO beVO = null;
            if (Diary != null && Diary.Owner != null && Diary.Owner.Person != null && Diary.Owner.Person.OrgUnits != null)
            {
                beVO = (BEOrgUnitVO)Diary.Owner.Person.OrgUnits[0];
            }

            switch (beVO?.OrgUnit?.IdNo3 ?? string.Empty)
            {
            case "CARDIO 01":
            case "CARDIO 02":
            case "CARDIO 03":
            case "CARDIO 04":
            case "CARDIO 05":
            case "CARDIO 06":
            case "CARDIO 07":
            case "CARDIO 08":
            case "CARDIO 09":
            case "CARDIO 10":
                return "217234103";
            default: return "";
            }
        }

        private OrgUnitVO findLineForUserAndDate(Guid userId, DateTime date)
        {
            try
            {
                return OrgUnitBO.findLineForUserAndDate(userId, date);
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not find user's line for passed date!");
                throw new Exception("Could not find user's line for passed date!", e);
            }
        }


        /// <summary>
        /// Creates an entry of the static list's default expense type in this diary and returns its
        /// values. Nothing is saved; the caller has to pass the entry to saveEntry.
        /// </summary>
        public EntryVO createNewEntryExpense()
        {
            try
            {
                EntryBO newBO = _diary.CreateNewEntry(StaticLists.ExpenseDiaryEntryTypeSL.Instance.DefaultExpense, null, null, true);
                return newBO.Values;
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not create new expense entry!");
                throw new Exception("Could not create new expense entry!", e);
            }
        }

        /// <summary>
        /// Like createNewEntryExpense but uses the default income type and passes false as the last
        /// CreateNewEntry argument.
        /// </summary>
        public EntryVO createNewEntryIncome()
        {
            try
            {
                EntryBO newBO = _diary.CreateNewEntry(StaticLists.ExpenseDiaryEntryTypeSL.Instance.DefaultIncome, null, null, false);
                return newBO.Values;
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not create new income entry!");
                throw new Exception("Could not create new income entry!", e);
            }
        }

        /// <summary>
        /// Finds or creates the credit-card payment income that mirrors an expense, matched by the
        /// same date and by a description equal to the expense invoice number. If several match,
        /// the last one wins. A new mirror is created only when the expense is paid by Visa.
        /// Returns null when none is found and none is created.
        /// </summary>
        public EntryVO createMirrorIncomeEntry(EntryVO pEntryExpense, bool pPaidByVisa)
        {
            if (pEntryExpense == null)
                return null;

            EntryVO incomeEntry = null;
            foreach (EntryVO income in _diary.Icomes)
            {
                if (income.Date == pEntryExpense.Date)
                {
                    if (income.Type.Id.Equals(StaticLists.ExpenseDiaryEntryTypeSL.Instance.CreditCardPaymentIncome.Id) &&
                        income.Description.Equals(pEntryExpense.InvoiceNo))
                    {
                        incomeEntry = income;
                    }
                }
            }
            
            if (pPaidByVisa && incomeEntry == null)
            {
                incomeEntry = _diary.CreateNewEntry(StaticLists.ExpenseDiaryEntryTypeSL.Instance.CreditCardPaymentIncome, null, null, false).Values;
                incomeEntry.Date = pEntryExpense.Date;
                incomeEntry.Description = pEntryExpense.InvoiceNo;
            }

            // A mirror that already exists is re-summed even when pPaidByVisa is false, so its
            // amount drops to the remaining Visa expenses and can reach 0.
            if (incomeEntry != null)
                incomeEntry.Amount = getAmountForMirrorIncome(incomeEntry);

            return incomeEntry; // vrati mirror
        }

        /// <summary>
        /// If the entry already exists in the diary, its values are copied onto the diary's own
        /// instance before saving, so the in-memory diary and the database stay the same. New
        /// entries are saved as given. Diary totals are then updated.
        /// </summary>
        public void saveEntry(EntryVO pVO, UserVO pChangeUser)
        {
            try
            {
                EntryVO entryOrigin = _diary.getEntryById(pVO.Id);
                EntryBO entry = null;
                if (entryOrigin != null)
                {
                    copyEntryValues(pVO,entryOrigin);
                    entry = new EntryBO(entryOrigin);
                }
                else
                {
                    entry = new EntryBO(pVO);
                }
                entry.save(pChangeUser, false);
                _diary.addEntry(entry.Values);

                _diary.updateTotals(true, pChangeUser, SystemInfo.ED_PL_Customisation, false, SystemInfo);
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not save entry!");
                throw new Exception("Could not save entry!", e);
            }
        }

        /// <summary>
        /// Saves an entry into a diary other than this instance's own, such as a move target, and
        /// updates that diary's totals.
        /// </summary>
        public void saveEntry(DiaryBO diary, EntryVO pVO, UserVO pChangeUser)
        {
            try
            {
                EntryBO entry = new EntryBO(pVO);
                entry.save(pChangeUser, false);
                diary.addEntry(entry.Values);

                diary.updateTotals(true, pChangeUser, SystemInfo.ED_PL_Customisation, false, SystemInfo);
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not save entry");
                throw new Exception("Could not save entry", e);
            }
        }

        public void saveDiary(UserVO pChangeUser)
        {
            try
            {
                _diary.save(pChangeUser, false);
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not save diary");
                throw new Exception("Could not save diary", e);
            }
        }

        public void updateStatusAndTransferBalance(DiaryVO.DiaryStatus pNewStatus, UserVO pChangeUser)
        {
            try
            {
                _diary.updateStatus(pNewStatus, pChangeUser, false);
                _diary.updateTotals(true, pChangeUser, SystemInfo.ED_PL_Customisation, false, SystemInfo);
            }
            catch (Exception e)
            {
                Log.Error(e, "Error during status update!");
                throw new Exception("Error during status update!", e);
            }
        }

        /// <summary>
        /// Changes only the status. Unlike updateStatusAndTransferBalance, it does not update
        /// totals.
        /// </summary>
        public void updateStatus(DiaryVO.DiaryStatus pNewStatus, UserVO pChangeUser)
        {
            _diary.updateStatus(pNewStatus, pChangeUser, false);
        }

        public void setOpeningBalance(double pOpenBalance, string pCurrency, bool pRecalcFollowing, UserVO pChangeUser, string pTerritory)
        {
            try
            {
                _diary.setOpeningBalance(pOpenBalance, pCurrency, pRecalcFollowing, pChangeUser, pTerritory, false);
            }
            catch (Exception e)
            {
                Log.Error(e, "Error during setting opening balance!");
                throw new Exception("Error during setting opening balance!", e);
            }
        }

        public bool recalculateTotals(bool pRecalcIncExp, UserVO pChangeUser, string pTerritory)
        {
            try
            {
                return _diary.recalculateTotals(pRecalcIncExp, pChangeUser, pTerritory, false);
            }
            catch (Exception e)
            {
                Log.Error(e, "Error during recalculating totals");
                throw new Exception("Error during recalculating totals", e);
            }
        }

        /// <summary>
        /// A Reviewed diary reports its stored TotalExpense. Any other status is recalculated from
        /// its entries each time the property is read.
        /// </summary>
        public double CalculatedExpensesTotal
        {
            get
            {
                if (_diary.Values.Status != DiaryVO.DiaryStatus.Reviewed)
                {
                    return _diary.CalculateExpensesTotal(SystemInfo.ED_PL_Customisation, SystemInfo);
                }
                else
                {
                    return _diary.Values.TotalExpense;
                }
            }
        }

        /// <summary>
        /// Works like CalculatedExpensesTotal but for income: a Reviewed diary reports its stored
        /// total.
        /// </summary>
        public double CalculatedIncomesTotal
        {
            get
            {
                if (_diary.Values.Status != DiaryVO.DiaryStatus.Reviewed)
                {
                    return _diary.CalculateIncomeTotal(SystemInfo);
                }
                else
                {
                    return _diary.Values.TotalIncome;
                }
            }
        }

        public bool isDateInPeriodRange(DateTime pDate)
        {
            return new PeriodBO(_diary.Values.Period).IsDateInPeriodRangeOrOlder(pDate);
        }

        /// <summary>
        /// Copies only fields the user can edit. Id, diary and approval fields stay on the
        /// destination. Expense-only fields such as VAT, amounts, SAP account and invoice data are
        /// copied only when the source type is an expense.
        /// </summary>
        private void copyEntryValues(EntryVO pSource, EntryVO pDestination)
        {
            pDestination.Date = pSource.Date;
            pDestination.Type = pSource.Type;
            pDestination.Description = pSource.Description;
            pDestination.Amount = pSource.Amount;
            if (pSource.Type.IsExpense)
            {
                pDestination.CostCenter = pSource.CostCenter;
                pDestination.SapAccount = pSource.SapAccount;
                pDestination.VAT = pSource.VAT;
                pDestination.AmountGross = pSource.AmountGross;
                pDestination.AmountNet = pSource.AmountNet;
                pDestination.AmountVAT = pSource.AmountVAT;
                pDestination.UseGrossAmount = pSource.UseGrossAmount;
                pDestination.SupplierNo = pSource.SupplierNo;
                pDestination.InvoiceNo = pSource.InvoiceNo;
            }
            pDestination.ReviewNote = pSource.ReviewNote;
            pDestination.Status = pSource.Status;
            pDestination.Reviewer = pSource.Reviewer;
            pDestination.ReviewDate = pSource.ReviewDate;
        }

        /// <summary>
        /// Sums AmountGross over Visa-paid cash expenses whose date and invoice number match the
        /// mirror's date and description. For example, expenses of 30 and 20 on the same date with
        /// the same invoice give 50.
        /// </summary>
        public double getAmountForMirrorIncome(EntryVO pMirrorEntry)
        {
            double dAmount = 0.0;

            foreach (EntryVO vo in _diary.CashExpenses)
            {
                if (vo.PaidVisa && vo.Date == pMirrorEntry.Date &&
                    vo.InvoiceNo.Equals(pMirrorEntry.Description))
                {
                    dAmount += vo.AmountGross;
                }
            }
            return dAmount;
        }

        /// <summary>
        /// Removes the links between an entry and its tracking-diary entries. Before deleting each
        /// link, it recomputes and saves the linked tracking value. It returns false straight away
        /// when no links exist.
        /// </summary>
        public static bool deleteBindingToTrackingDiaryForEntry(EntryVO pEntry, UserVO pChangeUser)
        {
            bool hasMessage = false;

            // Find tracking entries connected with entry and recalculate it
            var trackingEntries = EDEntryTrackingEntryBO.FindForEDEntry(pEntry);
            if (trackingEntries == null || trackingEntries.Count == 0)
            {
                return false;
            }

            TrackingConfigBO trcBO = new TrackingConfigBO();

            // Loads the tracking configuration with no user and DateTime.MaxValue as the date.
            trcBO.findForUserAndDate(null, DateTime.MaxValue);

            bool doRound = false;
            TrackingDiaryBO.getTrackingValueList(trcBO, trackingEntries[0].Car, pEntry.Date, pEntry.Type.TypeKey, out doRound);


            foreach (var trackingEntry in trackingEntries)
            {
                double newTotal = 0;
                newTotal = TrackingDiaryBO.GetTrackingValuesSum(trackingEntry.TrackingValue, trackingEntry.Id);

                // A NaN sum is stored as "0". Otherwise any comma from the current culture's
                // decimal format becomes a dot, so 12,5 is stored as "12.5".
                trackingEntry.TrackingValue.Value = double.IsNaN(newTotal) ? "0" : newTotal.ToString().Replace(',', '.');
                TrackingDiaryBO.saveTrackingValueVO(trackingEntry.TrackingValue, pChangeUser);

                EDEntryTrackingEntryBO.delete(trackingEntry, pChangeUser);
            }

            return hasMessage;
        }

        /// <summary>
        /// Builds the SCALA accounting export as fixed-width rows. The first row is the balance,
        /// advance minus expenses, for example 500 − 320 = 180. Next comes one row per distinct
        /// positive VAT rate with that rate's VAT sum, then the negative advance, then one
        /// net-amount row per expense. Only non-Visa expenses that are not Deleted or Moved and are
        /// not one of three car/fuel type keys are included.
        /// </summary>
        public static string ExportDiaryToSCALA_Ucto(DiaryBO diary)
        {
            new UserBO(diary.Values.Owner).ensureLoaded(true);
            if (diary == null || diary.Values.Owner == null || diary.Values.Owner.Details == null)
                return "";

            List<EntryVO> expenses = diary.DiaryEntries.FindAll(p => p.Status != EntryVO.EntryStatus.Deleted &&
                                                               p.Status != EntryVO.EntryStatus.Moved &&
                                                               p.Type != null && p.Type.IsExpense &&
                                                               !p.PaidVisa &&
                                                               p.Type.TypeKey != "EXP_FUELCARD" &&
                                                               p.Type.TypeKey != "EXP_CARSERVIS" &&
                                                               p.Type.TypeKey != "EXP_FUELPRIVAT");
            // The advance is the sum of live INC_ADVCASH income entries.
            double advance = diary.DiaryEntries.FindAll(p => p.Status != EntryVO.EntryStatus.Deleted &&
                                                       p.Status != EntryVO.EntryStatus.Moved &&
                                                       p.Type != null && p.Type.IsIncome &&
                                                       p.Type.TypeKey == "INC_ADVCASH").Sum(p => p.Amount);

            StringBuilder ret = new StringBuilder(25000);

            ExportDiaryToSCALA_Ucto_AddRow(ret,
                Scala_GetUniqueInvoiceNum(diary),
                diary.Values.Owner.Details.CreditCardNo,
                "",
                "",
                DateTime.Now.ToString("ddMMyy"),
                (advance - expenses.Sum(p => p.Amount)).ToString().Replace(',', '.'),
                diary.Values.Owner.UserName,
                diary.Values.Owner.Details.PersonalNo,
                diary.Values.Period.DateEnd.ToString("yyyyMM"));

            // The VAT account for a rate comes from Scala_GetDPHAccount, which gives an empty
            // account for rates other than 20 and 10.
            foreach (double vat in expenses.Select(p => p.VAT).Distinct().Where(x => x > 0 && x!= double.NaN))
            {
                ExportDiaryToSCALA_Ucto_AddRow(ret,
                    Scala_GetUniqueInvoiceNum(diary),
                    Scala_GetDPHAccount(vat),
                    "",
                    "",
                    DateTime.Now.ToString("ddMMyy"),
                    expenses.FindAll(a => a.VAT == vat).Sum(p => p.AmountVAT).ToString().Replace(',', '.'),
                    diary.Values.Owner.UserName,
                    diary.Values.Owner.Details.PersonalNo,
                    diary.Values.Period.DateEnd.ToString("yyyyMM"));
            }

            ExportDiaryToSCALA_Ucto_AddRow(ret,
                Scala_GetUniqueInvoiceNum(diary),
                diary.Values.Owner.Details.CreditCardNo,
                "",
                "",
                DateTime.Now.ToString("ddMMyy"),
                "-" + advance.ToString().Replace(',', '.'),
                diary.Values.Owner.UserName,
                diary.Values.Owner.Details.PersonalNo,
                diary.Values.Period.DateEnd.ToString("yyyyMM"));
            foreach (EntryVO entry in expenses)
            {
                ExportDiaryToSCALA_Ucto_AddRow(ret,
                    Scala_GetUniqueInvoiceNum(diary),
                    entry.SapAccount,
                    diary.Values.Owner.CostCenter?.No ?? "",
                    entry.CostCenter != null && entry.CostCenter.Group.No == "LEK01" ? entry.CostCenter.No == "OME_OTC" ? "OME" : entry.CostCenter.No : "",
                    DateTime.Now.ToString("ddMMyy"),
                    entry.AmountNet.ToString().Replace(',', '.'),
                    entry.Description,
                    diary.Values.Owner.Details.PersonalNo,
                    diary.Values.Period.DateEnd.ToString("yyyyMM"));
            }

            return ret.ToString();
        }

        /// <summary>
        /// Maps the 20 and 10 VAT rates to their fixed account strings. Any other rate gives an
        /// empty string.
        /// </summary>
        private static string Scala_GetDPHAccount(double vat)
        {
            if (vat == 20.0)
                return "343230";
            if (vat == 10.0)
                return "343220";
            return "";
        }

        /// <summary>
        /// Builds the SCALA balance export. The first row holds expenses minus advance, code "*"
        /// and total VAT. Then there is one row per distinct VAT value, including NaN and negative
        /// values, with its amount sum, code and VAT sum. The advance is subtracted only in the row
        /// for the -3 value.
        /// </summary>
        public static string ExportDiaryToSCALA_Saldo(DiaryBO diary)
        {
            new UserBO(diary.Values.Owner).ensureLoaded(true);
            if (diary == null || diary.Values.Owner == null || diary.Values.Owner.Details == null)
                return "";

            List<EntryVO> expenses = diary.DiaryEntries.FindAll(p => p.Status != EntryVO.EntryStatus.Deleted &&
                                                               p.Status != EntryVO.EntryStatus.Moved &&
                                                               p.Type != null && p.Type.IsExpense &&
                                                               !p.PaidVisa &&
                                                               p.Type.TypeKey != "EXP_FUELCARD" &&
                                                               p.Type.TypeKey != "EXP_CARSERVIS" &&
                                                               p.Type.TypeKey != "EXP_FUELPRIVAT");
            double advance = diary.DiaryEntries.FindAll(p => p.Status != EntryVO.EntryStatus.Deleted &&
                                                       p.Status != EntryVO.EntryStatus.Moved &&
                                                       p.Type != null && p.Type.IsIncome &&
                                                       p.Type.TypeKey == "INC_ADVCASH").Sum(p => p.Amount);

            StringBuilder ret = new StringBuilder("");
            ExportDiaryToSCALA_Saldo_AddRow(ret,
                diary.Values.Owner.Details.PersonalNo,
                DateTime.Now.ToString("ddMMyy"),
                diary.Values.Period.DateEnd.ToString("yyyyMM"),
                Scala_GetUniqueInvoiceNum(diary),
                diary.Values.Owner.UserName,
                (expenses.Sum(p => p.Amount) - advance).ToString().Replace(',', '.'),
                "*",
                expenses.Sum(p => p.AmountVAT).ToString().Replace(',', '.'));

            foreach (double vat in expenses.Select(p => p.VAT).Distinct())
            {
                ExportDiaryToSCALA_Saldo_AddRow(ret,
                    diary.Values.Owner.Details.PersonalNo,
                    DateTime.Now.ToString("ddMMyy"),
                    diary.Values.Period.DateEnd.ToString("yyyyMM"),
                    Scala_GetUniqueInvoiceNum(diary),
                    diary.Values.Owner.UserName,
                    vat == -3 ? (expenses.FindAll(a => a.VAT == vat).Sum(p => p.Amount) - advance).ToString().Replace(',', '.') : expenses.FindAll(a => a.VAT == vat).Sum(p => p.Amount).ToString().Replace(',', '.'),
                    MapDPHtoScalaCode(vat),
                    expenses.FindAll(a => a.VAT == vat).Sum(p => p.AmountVAT).ToString().Replace(',', '.'));
            }

            return ret.ToString();
        }

        /// <summary>
        /// Builds a six-character number from the period end and the owner's rank among all users
        /// ordered by CreatedDate. For example, a two-digit year of 24 becomes 20, month 05 becomes
        /// 500, rank 7 makes 507, and the result is "200507". An owner not in the list has rank -1.
        /// </summary>
        private static string Scala_GetUniqueInvoiceNum(DiaryBO diary)
        {
            int year = 0;
            if (int.TryParse(diary.Values.Period.DateEnd.ToString("yy"), out year))
                year = year - 4;

            int month = 0;
            if (int.TryParse(diary.Values.Period.DateEnd.ToString("MM"), out month))
                month = month * 100;

            // Loads the full user list on every call, and each export row calls this method once.
            int number = UserBO.listAll().Cast<UserVO>().OrderBy(p => p.CreatedDate).Select(s => s.Id).ToList().IndexOf(diary.Values.Owner.Id);

            month = month + number;

            return year.ToString().PadLeft(2, '0') + month.ToString().PadLeft(4, '0');
        }

        /// <summary>
        /// Maps VAT values to SCALA tax codes. NaN compares unequal to every constant, so it gets
        /// the fallback "40" like any unlisted value.
        /// </summary>
        private static string MapDPHtoScalaCode(double dph)
        {
            if (dph == 20.0)
                return "22";

            if (dph == 10.0)
                return "05";

            if (dph == 0.0)
                return "21";

            if (dph == -1.0)
                return "40";

            if (dph == -2.0)
                return "21";

            if (dph == -3.0)
                return "99";

            return "40";
        }

        /// <summary>
        /// Each field is cut to its width and right-padded with spaces: 10 characters, or 25 for
        /// the text field, plus a literal 5-character "00   " before the amount. Each line is
        /// therefore 100 characters followed by a newline. An amount longer than 10 characters
        /// loses its tail.
        /// </summary>
        private static void ExportDiaryToSCALA_Saldo_AddRow(StringBuilder ret, string pDodavatel, string pUcetniDatum, string pCisloFaktury, string pCisloOperace, string pText, string pCastka, string pKodDPH, string pSumaDPH)
        {
            ret.Append(pDodavatel.Substring(0, pDodavatel.Length > 10 ? 10 : pDodavatel.Length).PadRight(10, ' '));
            ret.Append(pUcetniDatum.Substring(0, pUcetniDatum.Length > 10 ? 10 : pUcetniDatum.Length).PadRight(10, ' '));
            ret.Append(pCisloFaktury.Substring(0, pCisloFaktury.Length > 10 ? 10 : pCisloFaktury.Length).PadRight(10, ' '));
            ret.Append(pCisloOperace.Substring(0, pCisloOperace.Length > 10 ? 10 : pCisloOperace.Length).PadRight(10, ' '));
            ret.Append(pText.Substring(0, pText.Length > 25 ? 25 : pText.Length).PadRight(25, ' '));
            ret.Append("00   ");
            ret.Append(pCastka.Substring(0, pCastka.Length > 10 ? 10 : pCastka.Length).PadRight(10, ' '));
            ret.Append(pKodDPH.Substring(0, pKodDPH.Length > 10 ? 10 : pKodDPH.Length).PadRight(10, ' '));
            ret.Append(pSumaDPH.Substring(0, pSumaDPH.Length > 10 ? 10 : pSumaDPH.Length).PadRight(10, ' '));
            ret.AppendLine();
        }

        /// <summary>
        /// Has the same layout rules as the balance row but a different field order and no literal
        /// filler, giving 105 characters per line. The callers pass the personal number as the
        /// supplier code and yyyyMM as the invoice number.
        /// </summary>
        private static void ExportDiaryToSCALA_Ucto_AddRow(StringBuilder ret, string pCisloOperace, string pUcet, string pStredisko, string pProdukt, string pUcetniDatum, string pCastka, string pText, string pKodDodavatele, string pCisloFaktury)
        {
            ret.Append(pCisloOperace.Substring(0, pCisloOperace.Length > 10 ? 10 : pCisloOperace.Length).PadRight(10, ' '));
            ret.Append(pUcet.Substring(0, pUcet.Length > 10 ? 10 : pUcet.Length).PadRight(10, ' '));
            ret.Append(pStredisko.Substring(0, pStredisko.Length > 10 ? 10 : pStredisko.Length).PadRight(10, ' '));
            ret.Append(pProdukt.Substring(0, pProdukt.Length > 10 ? 10 : pProdukt.Length).PadRight(10, ' '));
            ret.Append(pUcetniDatum.Substring(0, pUcetniDatum.Length > 10 ? 10 : pUcetniDatum.Length).PadRight(10, ' '));
            ret.Append(pCastka.Substring(0, pCastka.Length > 10 ? 10 : pCastka.Length).PadRight(10, ' '));
            ret.Append(pText.Substring(0, pText.Length > 25 ? 25 : pText.Length).PadRight(25, ' '));
            ret.Append(pKodDodavatele.Substring(0, pKodDodavatele.Length > 10 ? 10 : pKodDodavatele.Length).PadRight(10, ' '));
            ret.Append(pCisloFaktury.Substring(0, pCisloFaktury.Length > 10 ? 10 : pCisloFaktury.Length).PadRight(10, ' '));
            ret.AppendLine();
        }

        /// <summary>
        /// For each cash entry, sets Unknown entries and Added money transfers to Ok. It recomputes
        /// VAT from the type default when VAT is NaN and fills an exactly empty SAP account. An
        /// entry is saved, with the reviewer set, only if something changed, and each save also
        /// updates the diary totals.
        /// </summary>
        public void ApproveAllItems(UserVO loggedUser)
        {
            foreach (EntryVO diaryEntry in findDiaryEntries())
            {
                bool saveNeeded = false;

                bool epMoneyTransfer = EDPaymentTypeBO.IsMoneyTransfer(diaryEntry.PaymentType) && diaryEntry.Status == EntryVO.EntryStatus.Added;

                if (diaryEntry.Status == EntryVO.EntryStatus.Unknown || epMoneyTransfer)
                {
                    diaryEntry.Status = EntryVO.EntryStatus.Ok;
                    saveNeeded = true;
                }

                ExpenseTypeDetailVO details = getExpenseTypeDetail(diaryEntry.Type.Id, diaryEntry.EntryDescription?.Id ?? Guid.Empty);
                if (details != null)
                {
                    if (details.DefaultVAT != null && diaryEntry.Type.IsExpense)
                    {
                        double vat = double.IsNaN(diaryEntry.VAT) ? (double)details.DefaultVAT : diaryEntry.VAT;
                        double dVAT, dBase;
                        FinanceBRO.calculateVATAmounts(diaryEntry.Amount, vat, out dBase, out dVAT);
                        // The amounts are compared exactly, so a stored value that is off by any
                        // rounding difference causes a save.
                        if (diaryEntry.AmountNet != dBase || diaryEntry.AmountVAT != dVAT || diaryEntry.VAT != vat)
                        {
                            diaryEntry.AmountNet = dBase;
                            diaryEntry.AmountVAT = dVAT;
                            diaryEntry.VAT = vat;
                            saveNeeded = true;
                        }
                    }
                    // Only the empty string triggers this. A null SapAccount is left unchanged.
                    if (diaryEntry.SapAccount == string.Empty)
                    {
                        string currentSapAccount = details.SapAccount;

                        diaryEntry.SapAccount = currentSapAccount;
                        saveNeeded = true;
                    }
                }

                if (saveNeeded)
                {
                    diaryEntry.Reviewer = loggedUser;
                    diaryEntry.ReviewDate = DateTime.Now;
                    saveEntry(diaryEntry, loggedUser);
                }
            }
        }
        public static DataTable listUsersForBU(Guid pBUId)
        {
            try
            {
                // Guid.Empty is sent as a null parameter, which lets the procedure treat it as no
                // org unit filter.
                SqlParameter parOrgUnit = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", System.Data.SqlDbType.UniqueIdentifier, pBUId == Guid.Empty ? null : pBUId);
                return SqlHelper.ExecuteDataset("proc_T0090_USER_list_For_BUnit",
                                                new[] { parOrgUnit }, CommandType.StoredProcedure, 300).Tables[0];
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not get list of users for BU");
                throw new Exception("Could not get list of users for BU", e);
            }
        }

        public static DataRowCollection ListUserWithEdStatus(Guid orgUnitId, Guid expenseDiaryPeriodId)
        {
            // An empty period id is rejected before the database is called.
            if (expenseDiaryPeriodId == Guid.Empty)
                throw new ArgumentOutOfRangeException("expenseDiaryPeriodId");
            try
            {
                SqlParameter parOrgUnit = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, orgUnitId);
                SqlParameter parPeriod = SqlHelper.createSqlParameter("@ID_3001_PERIOD", SqlDbType.UniqueIdentifier, expenseDiaryPeriodId);
                return SqlHelper.ExecuteDataset("proc_T0100_ORGUNIT_listUsersWithEdStatus",
                                                new[] { parOrgUnit, parPeriod }, CommandType.StoredProcedure, 300).Tables[0].Rows;
            }
            catch (Exception e)
            {
                Log.Error(e, "something goes wrong");
                throw new Exception("something goes wrong", e);
            }
        }

        public static DataTable listDeactivatedUsersWithDetails()
        {
            try
            {
                return SqlHelper.ExecuteDataset("proc_T0090_USER_list_deactivated_forTimePeriod",
                       null, CommandType.StoredProcedure, 300).Tables[0];
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not get deactivated users!");
                throw new Exception("Could not get deactivated users!", e);
            }
        }

        private static List<ExpenseDiaryPeriodVO> getPeriodsWithMoneyTransfer(OrgUnitVO pOrgUnit)
        {

            DataSet periodDS;
            List<ExpenseDiaryPeriodVO> periodsVO;
            try
            {
                // A null org unit is sent as a null parameter.
                SqlParameter parOrgUnit = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", System.Data.SqlDbType.UniqueIdentifier, pOrgUnit != null ? pOrgUnit.Id : null);

                periodDS = SqlHelper.ExecuteDataset("proc_T3001_EDPERIOD_list_WithMoneyTransfer", new[] { parOrgUnit }, CommandType.StoredProcedure, 300);
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not return periods with money transfers");
                throw new Exception("Could not return periods with money transfers!", e);
            }

            periodsVO = new List<ExpenseDiaryPeriodVO>(periodDS.Tables[0].Rows.Count);
            foreach (DataRow dataRow in periodDS.Tables[0].Rows)
            {
                PeriodVO pPeriodVO = new PeriodVO();
                PeriodDO.Instance.populateVO(pPeriodVO, dataRow);
                // The column is cast straight to int, so the procedure must return it as an
                // integer. Any count above zero sets the flag.
                bool bCompleted = ((int) dataRow["NOT_REVIEWED_DIARIES_COUNT"])>0;
                periodsVO.Add(new ExpenseDiaryPeriodVO(pPeriodVO, bCompleted));
            }

            return periodsVO;

        }

        /// <summary>
        /// Joins the value objects' Ids with commas and no spaces. Three items give "id1,id2,id3",
        /// and an empty list gives "".
        /// </summary>
        static string buildIdList<T>(List<T> pValueObjectsArray) where T: IValueObject
        {
            string retVal = "";
            foreach (T entryVO in pValueObjectsArray)
            {
                IValueObject vo = entryVO;
                retVal += (retVal.Equals("")?"" : ",") + vo.Id.ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Lists the periods that the given entries can all be moved into, which the stored
        /// procedure works out from their Ids. Throws for a null or empty list, or when an entry's
        /// currency differs from the first entry's. If the first currency is null, the currency
        /// check is skipped.
        /// </summary>
        public static List<ExpenseDiaryPeriodVO> getPeriodsForMoveTransfers(List<EntryVO> pEntries)
        {

            if (pEntries == null || pEntries.Count == 0)
                throw new Exception("Could not return periods for money transfers multi-move: no entries given!");

            string common_currency = pEntries[0].Currency;
            foreach (EntryVO vo in pEntries)
            {
                if (common_currency != null && !common_currency.Equals(vo.Currency))
                    throw new Exception("Could not return periods for money transfers multi-move: entries have not common currency!");
            }

            DataSet periodDS;
            List<ExpenseDiaryPeriodVO> periodsVO;

            try
            {
                SqlParameter parEntryIDs = SqlHelper.createSqlParameter("@EDENTRY_list", System.Data.SqlDbType.NVarChar, FinanceBRO.buildIdList<EntryVO>(pEntries));

                periodDS = SqlHelper.ExecuteDataset("proc_T3001_EDPERIOD_list_MultiTransferMoveTargets", new[] { parEntryIDs }, CommandType.StoredProcedure, 300);
            }
            catch (Exception e)
            {
                Log.Error(e, "Could not return periods for money transfers multi-move");
                throw new Exception("Could not return periods for money transfers multi-move!", e);
            }

            periodsVO = new List<ExpenseDiaryPeriodVO>(periodDS.Tables[0].Rows.Count);

            foreach (DataRow dataRow in periodDS.Tables[0].Rows)
            {
                PeriodVO pPeriodVO = new PeriodVO();
                PeriodDO.Instance.populateVO(pPeriodVO, dataRow);
                periodsVO.Add(new ExpenseDiaryPeriodVO(pPeriodVO));

            }


            return periodsVO;
        }

        /// <summary>
        /// Returns the periods that have money transfers, cut to a window around the actual period
        /// unless all periods are requested. The out value is the index of the first period with
        /// unreviewed diaries inside the returned list.
        /// </summary>
        public static List<ExpenseDiaryPeriodVO> getPeriodsWithMoneyTransfer(OrgUnitVO pOrgUnit, bool pShowAllPeriods, out int pFirstWithNotReviewedDiary)
        {
            TelsaVio.Core.Values.Finance.ExpenseDiary.PeriodVO period = StaticLists.ExpenseDiaryPeriodSL.Instance.ActualPeriod;

            List<ExpenseDiaryPeriodVO> arrPeriods = getPeriodsWithMoneyTransfer(pOrgUnit);
            // Starts at Count, so when no period starts at or after the actual period, the window
            // is anchored past the end of the list.
            int firstPeriodToShowDown = arrPeriods.Count;
            int firstPeriodWithNotReviedDiary = 0;
            bool firstNotReviewedDiaryFound = false;
            bool firstPeriodToShowDownFound = false;

            for (int i = 0; i < arrPeriods.Count; i++)
            {
                // Assumes every row carries a transfer flag, since the private loader sets one for
                // each row.
                if (!firstNotReviewedDiaryFound && arrPeriods[i].ContainsNotReviewedTransfers.Value)
                {
                    firstPeriodWithNotReviedDiary = i;
                    firstNotReviewedDiaryFound = true;
                }
                if (!firstPeriodToShowDownFound && period.DateStart <= arrPeriods[i].PeriodDateStart)
                {
                    firstPeriodToShowDown = i;
                    firstPeriodToShowDownFound = true;
                }
                if (firstNotReviewedDiaryFound && firstPeriodToShowDownFound)
                    break;
            }


            if (pShowAllPeriods) //v pripade 'Vsechna' periody, se 'ukazuji' vsechny
            {
                pFirstWithNotReviewedDiary = firstPeriodWithNotReviedDiary;
                return arrPeriods;
            }

            int history = SystemInfoBO.ShowPeriodsInHistory();
            int future = SystemInfoBO.ShowPeriodsInFuture();

            // Worked example: count 10, actual period at index 6, history 2, future 1, first
            // unreviewed at 3. The start is max(min(4,3),0) = 3, the end is min(max(7,3),9) = 7,
            // the range is 3..7 and the out index is 0. The window is always widened to include
            // the first unreviewed period.
            int firstPeriodToShowUp = Math.Max(Math.Min(firstPeriodToShowDown - history, firstPeriodWithNotReviedDiary), 0);

            int lastPeriodToShowUp = Math.Min(Math.Max(firstPeriodToShowDown + future, firstPeriodWithNotReviedDiary), arrPeriods.Count - 1);
            pFirstWithNotReviewedDiary = firstPeriodWithNotReviedDiary - firstPeriodToShowUp;

            return arrPeriods.GetRange(firstPeriodToShowUp, lastPeriodToShowUp - firstPeriodToShowUp + 1);
        }

        /// <summary>
        /// Moves any date outside March one month forward and leaves March dates unchanged.
        /// AddMonths clamps the day, so the 31st of January becomes the last day of February.
        /// </summary>
        public static DateTime HeliosDateShift(DateTime pDate)
        {
            if (pDate.Month != 3)
                pDate = pDate.AddMonths(1);
            return pDate;
        }

        /// <summary>
        /// Refreshes the totals and, if the closing balance differs from the configured level, adds
        /// one entry to close the gap. For example, with level 100, a closing balance of 250 adds
        /// an expense of 150 and a closing balance of 40 adds an income of 60. If the configured
        /// entry type is not found, nothing is added.
        /// </summary>
        public void CallTheBalance(ExpenseDiaryModuleSetting ms, UserVO pChangeUser)
        {
            _diary.updateTotals(false, pChangeUser, SystemInfo.ED_PL_Customisation, false, SystemInfo);
            if (this._diary.Values.ClosingBalance != Convert.ToDouble(ms.ElWeb_CallingBalanceLevel))
            {
                var difference = Convert.ToDouble(ms.ElWeb_CallingBalanceLevel) - this._diary.Values.ClosingBalance;
                EntryTypeVO typeofcalling = null;
                if (difference < 0)
                {
                    typeofcalling = StaticLists.ExpenseDiaryEntryTypeSL.Instance.getItemByKey(ms.ElWeb_CallingExpenseType);
                    difference = Math.Abs(difference);
                }
                else
                {
                    typeofcalling = StaticLists.ExpenseDiaryEntryTypeSL.Instance.getItemByKey(ms.ElWeb_CallingIncomeType);
                }

                if (typeofcalling == null)
                {
                    return;
                }

                // The new entry is dated today, charged to the owner's cost center, marked Added
                // and given a matching cost-center allocation. Default VAT and SAP account are set
                // from the type detail, and saveEntry updates the totals again.
                var newEntry = this._diary.CreateNewEntry(typeofcalling, this.DiaryOwner.CostCenter, null, true);
                newEntry.Values.Amount = difference;
                newEntry.Values.Date = DateTime.Today;
                newEntry.Values.CostCenter = this.DiaryOwner.CostCenter;
                newEntry.Values.Status = EntryVO.EntryStatus.Added;
                newEntry.Values.Reviewer = pChangeUser;

                ExpenseTypeDetailVO details = getExpenseTypeDetail(newEntry.Values.Type.Id, Guid.Empty);
                if (details != null)
                {
                    if (details.DefaultVAT != null && newEntry.Values.Type.IsExpense)
                    {
                        double vat = (double)details.DefaultVAT;
                        double dVAT, dBase;
                        FinanceBRO.calculateVATAmounts(newEntry.Values.Amount, vat, out dBase, out dVAT);
                        newEntry.Values.AmountNet = dBase;
                        newEntry.Values.AmountVAT = dVAT;
                        newEntry.Values.VAT = vat;
                    }
                    if (!string.IsNullOrEmpty(details.SapAccount))
                    {
                        newEntry.Values.SapAccount = details.SapAccount;
                    }
                }

                var costCenterVO = new welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO()
                {
                    EntryId = newEntry.Values.Id,
                    CostCenter = this.DiaryOwner.CostCenter,
                };

                newEntry.Values.CostCentersList.Add(costCenterVO);

                this.saveEntry(newEntry.Values, pChangeUser);

            }

        }

        /// <summary>
        /// Does something only for Completed diaries. It approves all items, optionally adds the
        /// balancing entry, and then moves the diary to Reviewed with a totals update. This order
        /// lets the final totals include the balancing entry.
        /// </summary>
        public void ApproveDiary(UserVO changeUser)
        {
            if (this.DiaryStatus == DiaryVO.DiaryStatus.Completed)
            {
                this.ApproveAllItems(changeUser);
                ExpenseDiaryModuleSetting ms = ModuleSettingBO.Load<ExpenseDiaryModuleSetting>();
                if (ms.ElWeb_CallBalance)
                {
                    this.CallTheBalance(ms, changeUser);
                }

                this.updateStatusAndTransferBalance(DiaryVO.DiaryStatus.Reviewed, changeUser);
            }
        }

        /// <summary>
        /// Loads system settings on first use and keeps them for the life of the instance, so
        /// changes made later in the database are not seen by this instance.
        /// </summary>
        private SystemInfoVO SystemInfo
        {
            get
            {
                if (_systemInfo == null)
                {
                    SystemInfoBO bo = new SystemInfoBO();
                    bo.load();
                    _systemInfo = bo.Values;
                }
                return _systemInfo;
            }
        }
        #endregion


    }
}
