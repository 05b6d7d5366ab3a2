/*
 * Wraps one DiaryVO with the rules for an expense diary: finding it, changing its status,
 * numbering and editing its entries, and keeping its balance totals, while storage and reports are
 * handed to DiaryDO.Instance. Entries are fetched once from EntryBO.List by the first entry view
 * that calls loadEntries. They stay cached in _entries until ReloadEntries, so every filtered view
 * reads the same in-memory list, which addEntry and removeEntry edit without touching storage.
 * Each find overload passes _vo to the data object and, on success, calls linkReferencedObjects,
 * which swaps the Period for the cached ExpenseDiaryPeriodSL item that IsEditable, IsInWarning and
 * the period statics read. Totals come from the cached entries through CalculateExpensesTotal and
 * CalculateIncomeTotal, are combined into ClosingBalance by updateTotals and are written by
 * saveTotals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalnetix.Security.Service.Contract;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using Dalnetix.ActivityCR.Service.Contract;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using PeriodVO = TelsaVio.Core.Values.Finance.ExpenseDiary.PeriodVO;
using TelsaVio.Data.Sql.Finance.ExpenseDiary;
using Seltevan.Common.Utils;

namespace TelsaVio.Core.Objects.Finance.ExpenseDiary
{
    /// <summary>
    /// Business object for the ExpenseDiary.
    /// </summary>
    public class DiaryBO : IBusinessObject
    {
        // --------------------------------
        #region Constants & Instance fields
        private bool _entriesLoaded = false;
        /// <summary>
        /// Every instance method reads or replaces this object; find(Guid) swaps in a new DiaryVO,
        /// so a reference a caller took earlier from Values is no longer the current diary after
        /// that call.
        /// </summary>
        private DiaryVO _vo = new DiaryVO();                     // the diary to operate on
        /// <summary>
        /// Filled once by loadEntries and kept until ReloadEntries; getEntryById, addEntry and
        /// removeEntry work on it directly, without loading it first.
        /// </summary>
        private List<EntryVO> _entries = new List<EntryVO>();   // diary entries

        #endregion

        // --------------------------------
        #region Constructors
        public DiaryBO()
        {
        }
        public DiaryBO(DiaryVO pVO)
        {
            // A null argument is replaced with a fresh DiaryVO, so _vo is not null right after
            // construction; the Values setter can still assign null.
            _vo = (pVO == null) ? new DiaryVO() : pVO;
        }
        #endregion

        // --------------------------------
        #region Properties
        public DiaryVO Values
        {
            get { return this._vo; }
            // Assigning another diary does not reset the entry cache, so entries already loaded
            // for the previous diary stay until ReloadEntries is called.
            set { this._vo = value; }
        }
        public IValueObject ValuesVO
        {
            // Gives the same object as Values, seen through IValueObject for IBusinessObject
            // callers.
            get { return this._vo; }
        }
        public List<EntryVO> DiaryEntries
        {
            get
            {
                // The returned list is the cache itself, so changes a caller makes to it show up
                // in every later view and in the totals.
                loadEntries();
                return _entries;
            }
        }
        public List<EntryVO> DiaryCashEntries
        {
            get
            {
                loadEntries();
                // This view and the ones below return a new list on each read, so adding to or
                // removing from the result leaves the cache unchanged.
                return _entries.Where(e => EDPaymentTypeBO.IsCash(e.PaymentType)).ToList();
            }
        }
        public List<EntryVO> Expenses
        {
            get
            {
                loadEntries();
                // Entries without a Type are left out of both Expenses and Icomes, and results are
                // ordered by EntryVO.EntrySortComparer.OrderByFunc.
                return _entries.Where(e => e.Type != null && e.Type.IsExpense).OrderBy(EntryVO.EntrySortComparer.OrderByFunc).ToList();
            }
        }
        public List<EntryVO> CashExpenses
        {
            get
            {
                loadEntries();
                // Combines the Expenses filter with EDPaymentTypeBO.IsCash, the same entry set
                // that the expense totals below go on to sum.
                return _entries.Where(e => e.Type != null && e.Type.IsExpense && EDPaymentTypeBO.IsCash(e.PaymentType)).OrderBy(EntryVO.EntrySortComparer.OrderByFunc).ToList();
            }
        }
        public List<EntryVO> Icomes
        {
            get
            {
                loadEntries();
                return _entries.Where(e => e.Type != null && e.Type.IsIncome).OrderBy(EntryVO.EntrySortComparer.OrderByFunc).ToList();
            }
        }
        public List<EntryVO> MoneyTransfers
        {
            get
            {
                loadEntries();
                // Unlike the expense and income views, a Type is not required here; only
                // EDPaymentTypeBO.IsMoneyTransfer on the payment type decides.
                return _entries.Where(e => EDPaymentTypeBO.IsMoneyTransfer(e.PaymentType)).OrderBy(EntryVO.EntrySortComparer.OrderByFunc).ToList();
            }
        }
        public bool IsEditable
        {
            get
            {
                if (IsOpen)
                {
                    DateTime __editableDeadline;
                    // The deadline is the later of the period close date and ReopenedTo; a close
                    // on day 20 with ReopenedTo on day 25 gives day 25, and a ReopenedTo of
                    // DateTime.MinValue leaves the close date.
                    __editableDeadline = (Values.Period.DateClose < Values.ReopenedTo) ? Values.ReopenedTo : Values.Period.DateClose;
                    // The strict comparison means the diary stops being editable on the deadline
                    // day itself, which matches the Closed case of getDiariesToSetToNewStatus; a
                    // diary that is not open is never editable.
                    if (DateTime.Today < __editableDeadline) return true;
                }
                return false;
            }
        }

        public bool IsInWarning(DateTime dt)
        {
            // The time of day is dropped so the comparison is by calendar day; DateWarn is
            // compared as stored.
            DateTime __dt = new DateTime(dt.Year, dt.Month, dt.Day);
            // Only open diaries can be in warning, from DateWarn onward, the DateWarn day
            // included.
            return IsOpen && Values.Period.DateWarn <= __dt;
        }
        public bool IsOpen
        {
            get { return _vo.Status == DiaryVO.DiaryStatus.Open; }
        }
        public bool HasReviewedTransfers
        {
            get { return _vo.MoneyTransferStatus == DiaryVO.DiaryMoneyTransferStatus.Reviewed; }
        }
        public double CalculatedExpensesTotal
        {
            get
            {
                // Sums the raw Amount of non-deleted cash expenses, whereas CalculateExpensesTotal
                // uses EntryBO.GetAmount and can exclude types, so the two results can differ.
                double totalSum = 0;
                foreach (EntryVO __e in this.Expenses)
                    if (__e.Status != EntryVO.EntryStatus.Deleted
                        && __e.Status != EntryVO.EntryStatus.Deleted
                        && EDPaymentTypeBO.IsCash(__e.PaymentType)
                    )
                        totalSum += __e.Amount;
                return totalSum;
            }
        }
        public double CalculatedIncomesTotal
        {
            get
            {
                // Only cash incomes count here, while CalculateIncomeTotal, which updateTotals
                // uses, adds incomes of every payment type.
                double totalSum = 0;
                foreach (EntryVO __e in this.Icomes)
                    if (__e.Status != EntryVO.EntryStatus.Deleted
                        && __e.Status != EntryVO.EntryStatus.Deleted
                        && EDPaymentTypeBO.IsCash(__e.PaymentType)
                    )
                        totalSum += __e.Amount;
                return totalSum;
            }
        }
        #endregion


        // -------------------------------- 
        #region o public ensureLoaded returns true if loaded (or found), false otherwise
        /// <summary>
        /// ensures the diary is loaded into the internal _vo. If it is new or not found returns false
        /// </summary>
        /// <returns>false if the diary is new or an existing diary was not found, true otherwise</returns>
        public bool ensureLoaded()
        {
            // A new diary is never looked up; an already loaded one is not fetched again, so find
            // runs only when IsLoaded is false.
            if (_vo.IsNew) return false;
            return _vo.IsLoaded || find();
        }

        public bool ensureLoaded(bool pLoadEntries)
        {
            bool __retVal = ensureLoaded();
            // Entries are loaded only when the diary itself was found or was already loaded.
            if (__retVal && pLoadEntries)
                loadEntries();
            return __retVal;
        }
        #endregion


        // -------------------------------- 
        #region o load entries in _entries
        public void loadEntries()
        {
            // The flag makes later calls cost nothing, but it also means entries stored elsewhere
            // are not seen until ReloadEntries clears it.
            if (!_entriesLoaded)
            {
                // EntryBO.List receives _vo as it is at this moment; if find(Guid) replaces _vo
                // later, the cache still holds the earlier diary's entries until reloaded.
                _entries = EntryBO.List(_vo);
                _entriesLoaded = true;
            }
        }
        public void ReloadEntries()
        {
            // Clearing the flag forces a new fetch, which replaces the whole cache, including
            // entries added through addEntry, with what EntryBO.List returns.
            _entriesLoaded = false;
            loadEntries();
        }
        #endregion

        // --------------------------------
        #region o public find methods
        public bool find(Guid pId)
        {
            // The old value object is replaced by one carrying only the id, so fields loaded
            // before are dropped ahead of the lookup.
            _vo = new DiaryVO(pId);
            return find();
        }

        public bool find()
        {
            // The period is linked only after a successful lookup, and the owner is not loaded on
            // this path.
            if (DiaryDO.Instance.find(_vo))
            {
                linkReferencedObjects();
                return true;
            }
            return false;
        }

        public static IList<DiaryVO> GetOpenDiaries(UserVO user)
        {
            return DiaryDO.Instance.GetOpenDiaries(user);
        }

        public static IList<DiaryBO> GetOpenDiariesWithWarning(UserVO user)
        {
            // Each diary is wrapped and linked before the check because IsInWarning reads
            // Period.DateWarn from the linked period; only diaries in warning are returned.
            var __vos = DiaryDO.Instance.GetOpenDiaries(user);
            var __bos = new List<DiaryBO>();
            foreach (var __vo in __vos)
            {
                var __bo = new DiaryBO(__vo);
                __bo.linkReferencedObjects();
                if (__bo.IsInWarning(DateTime.Now)) __bos.Add(__bo);
            }
            return __bos;
        }

        public bool find(UserVO pOwner, PeriodVO pPeriod)
        {
            // Unlike the overload taking pLoadUser, a null owner or period returns false before
            // storage is asked.
            if (pOwner == null || pPeriod == null) return false;
            if (DiaryDO.Instance.find(_vo, pOwner, pPeriod))
            {
                linkReferencedObjects();
                return true;
            }
            return false;
        }

        public bool find(UserVO pOwner, PeriodVO pPeriod, bool pLoadUser)
        {
            if (DiaryDO.Instance.find(_vo, pOwner, pPeriod))
            {
                // With pLoadUser true, linking also loads the owner and its person through
                // UserBO.ensureLoaded.
                linkReferencedObjects(pLoadUser);
                return true;
            }
            return false;
        }
        #endregion

        // --------------------------------
        #region o save
        public bool save(UserVO pChangeUser, bool pChangeLog)
        {
            return DiaryDO.Instance.save(_vo, pChangeUser, pChangeLog);
        }
        public static bool SyncSave(DiaryVO pVO)
        {
            return DiaryDO.Instance.SyncSave(pVO);
        }
        public static bool SyncSave(DataRow pData)
        {
            return DiaryDO.Instance.SyncSave(pData);
        }
        public static bool SyncSave(DataRow pData, bool dontUpdateOpenBalance)
        {
            return DiaryDO.Instance.SyncSave(pData, dontUpdateOpenBalance);
        }
        #endregion

        // --------------------------------
        #region o list
        public static ArrayList listAll()
        {
            return DiaryDO.Instance.listAll();
        }

        public static DataSet ListWithPersonForPeriod(string periodTitle)
        {
            return DiaryDO.Instance.ListWithPersonForPeriod(periodTitle);
        }

        public static ArrayList listForOwner(UserVO owner)
        {
            // listForOwner returns the same DiaryVO objects that the loop below wraps, so linking
            // changes them in place.
            ArrayList __diaries = DiaryDO.Instance.listForOwner(owner);
            for (int __i = 0; __i < __diaries.Count; __i++)
            {
                // The wrapper is thrown away; it exists only so linkReferencedObjects replaces the
                // Period on that DiaryVO, which callers then see.
                var __bo = new DiaryBO((DiaryVO)__diaries[__i]);
                __bo.linkReferencedObjects();
            }
            __diaries.Sort(new DiaryVO.DiarySortComparer());
            return __diaries;
        }

        public static Dictionary<Guid, DiaryVO> mapForOwnerByPeriod(UserVO owner)
        {
            var retMap = new Dictionary<Guid, DiaryVO>();
            // A null owner gives an empty map without querying storage.
            if (owner == null) return retMap;
            var __diaries = DiaryDO.Instance.listForOwner(owner);
            foreach (DiaryVO __d in __diaries)
            {
                new DiaryBO(__d).linkReferencedObjects();
                // Diaries without a Period are skipped, and TryAdd keeps the first diary met for
                // each period id, so later ones with the same id are ignored.
                if (__d.Period != null)
                    retMap.TryAdd(__d.Period.Id, __d);
            }
            return retMap;
        }
        public static List<UserVO> getUsersWithNotReviewedMoneyTransfer(OrgUnitVO pOrgUnit, PeriodVO pPeriod)
        {
            return DiaryDO.Instance.getUsersWithNotReviewedMoneyTransfer(pOrgUnit, pPeriod);
        }
        public static List<PeriodVO> getPeriodsWithNotReviewedMoneyTrasfer(OrgUnitVO pOrgUnit, bool pFullList)
        {
            var __rez = DiaryDO.Instance.getPeriodsWithNotReviewedMoneyTrasfer(pOrgUnit);
            if (!pFullList)
            {
                int __showPeriodsInHistory = SystemInfoBO.ShowPeriodsInHistory();
                int __showPeriodsInFuture = SystemInfoBO.ShowPeriodsInFuture();
                var __actualPeriod = ExpenseDiaryPeriodSL.Instance.ActualPeriod;
                // Finds the first listed period starting on or after the actual period, or the
                // list count when none does.
                int __expectedPeriodIndex = getExpectedPeriodIndex(__rez, __actualPeriod);
                // Keeps the expected period and the configured number after it; with 10 periods,
                // expected index 4 and future 1, the final index is 6 and RemoveRange(6, 4) leaves
                // indexes 0 to 5.
                var __finalElementIndex = __expectedPeriodIndex + __showPeriodsInFuture + 1;
                if (__finalElementIndex < __rez.Count)
                {
                    __rez.RemoveRange(__finalElementIndex, __rez.Count - __finalElementIndex);
                }
                // Trimming the front happens after the tail so the earlier indexes stay valid;
                // continuing the example, history 2 gives start 2, and removing two leaves the
                // periods first at indexes 2 to 5.
                var __startPeriodIndex = __expectedPeriodIndex - __showPeriodsInHistory;
                if (__startPeriodIndex > 0)
                {
                    __rez.RemoveRange(0, __startPeriodIndex);
                }
            }
            return __rez;
        }
        
        public static List<EntryVO> getMoneyTransferEntries(OrgUnitVO pOrgUnit, PeriodVO pPeriod)
        {
            return DiaryDO.Instance.getMoneyTransferEntries(pOrgUnit, pPeriod);
        }
        #endregion

        // ----------------------------
        #region o status change, autoGenerate, get/add/remove entry
        public bool updateStatus(DiaryVO.DiaryStatus pNewStatus, UserVO pChangeUser, bool pChangeLog, bool pIsReopenig)
        {
            // Status is changed on _vo before storage is asked, so it stays changed in memory even
            // when the update returns false.
            _vo.Status = pNewStatus;
            return updateStatus(pChangeUser, pChangeLog, pIsReopenig);
        }
        public bool updateStatus(DiaryVO.DiaryStatus pNewStatus, UserVO pChangeUser, bool pChangeLog)
        {
            _vo.Status = pNewStatus;
            return updateStatus(pChangeUser, pChangeLog, false);
        }
        public bool updateStatus(UserVO pChangeUser, bool pChangeLog, bool pIsReopenig)
        {
            return DiaryDO.Instance.updateStatus(this._vo, pChangeUser, pChangeLog, pIsReopenig);
        }

        public bool autoGenerate(UserVO pOwner, PeriodVO pPeriod, UserVO pChangeUser, bool pChangeLog)
        {
            // An existing diary for this owner and period is returned as found, with the owner
            // loaded, whoever pChangeUser is.
            if (this.find(pOwner, pPeriod, true)) return true;
            // only the user can auto-generate the diary
            if (!pOwner.IsIdEqual(pChangeUser)) return false;
            // if period is too old, then "protect" the diary from being generated
            if (pPeriod.DateClose < DateTime.Today) return false;
            // Reaching here means the period closes today or later; the new diary starts open,
            // with transfer status Unknown and the currency that is primary on the period's start
            // day, and is then saved.
            _vo.Owner = pOwner;
            _vo.Period = pPeriod;
            _vo.DateStarted = DateTime.Now;
            _vo.Status = DiaryVO.DiaryStatus.Open;
            _vo.MoneyTransferStatus = DiaryVO.DiaryMoneyTransferStatus.Unknown;
            _vo.Currency = CurrencyBO.getPrimaryCurrencyForDate(pPeriod.DateStart).Code;
            return save(pChangeUser, pChangeLog);
        }

        public EntryVO getEntryById(Guid pEntryId)
        {
            // No loading happens here: before the cache is filled this returns null, so addEntry
            // just appends and removeEntry does nothing.
            if (!_entriesLoaded || _entries == null) return null;
            foreach (var __e in _entries)
            {
                if (__e.Id.Equals(pEntryId)) return __e;
            }
            return null;
        }
        public EntryBO CreateNewEntry(EntryTypeVO pType, CostCenterVO pCostCenter = null, EDPaymentTypeVO pPaymentType = null, bool isExpense = true)
        {
            // A given type overrides the isExpense argument, so the flag matters only when pType
            // is null; it picks which numbering GetNextEntryNo uses.
            if(pType != null)
            {
                isExpense = pType.IsExpense;
            }
            // The entry is built in memory only, neither saved nor cached; UpdateDriversLogEntry
            // saves it and then calls addEntry.
            return new EntryBO()
            {
                Values =
                {
                    Type = pType,
                    Diary = _vo,
                    No = this.GetNextEntryNo(isExpense),
                    CostCenter = pCostCenter,
                    PaymentType = pPaymentType,
                    Currency = _vo.Currency
                }
            };
        }
        public void addEntry(EntryVO pEntry)
        {
            if (pEntry == null) return;
            // An entry with the same id is removed first, so adding an edited entry again replaces
            // its cached copy, and the new object goes to the end of the list.
            var __oldEntry = getEntryById(pEntry.Id);
            if (__oldEntry != null) _entries.Remove(__oldEntry);
            _entries.Add(pEntry);
        }
        public void removeEntry(EntryVO pEntry)
        {
            if (pEntry == null) return;
            var __oldEntry = getEntryById(pEntry.Id);
            if (__oldEntry != null) _entries.Remove(__oldEntry);
        }
        private int GetNextEntryNo(bool isExpense)
        {
            // Expenses and incomes are numbered apart, each from the highest No in its own list,
            // deleted entries included; numbers 1, 2 and 5 give 6, and an empty list gives 1.
            var __list = isExpense ? Expenses : Icomes;
            if (__list.Count == 0) return 1;
            var __max = __list.Max(e => e.No) + 1;
            // Math.Max keeps the result at 1 or more when the existing numbers are zero or
            // negative.
            return Math.Max(1, __max);
        }
        #endregion

        // ----------------------------
        #region o link the entities referenced by this diary
        /// <summary>
        /// Will NOT retrieve the owner
        /// </summary>
        public void linkReferencedObjects()
        {
            linkReferencedObjects(false);
        }

        public void linkReferencedObjects(bool pLoadOwner)
        {
            // Only a stored period is swapped, by id, for the cached ExpenseDiaryPeriodSL item; a
            // null or new period is left as it is.
            if (_vo.Period != null && !_vo.Period.IsNew) _vo.Period = ExpenseDiaryPeriodSL.Instance.getItemById(_vo.Period.Id);
            if (pLoadOwner)
                new UserBO(_vo.Owner).ensureLoaded(true); // load the user, inclusive the person, for other things like names

        }
        #endregion

        // --------------------------------
        #region o update totals
        public void updateTotals(bool pSave, UserVO pChangeUser, bool pED_PL_Customisation, bool pChangeLog)
        {
            updateTotals(pSave, pChangeUser, pED_PL_Customisation, pChangeLog, null);
        }

        public void updateTotals(bool pSave, UserVO pChangeUser, bool pED_PL_Customisation, bool pChangeLog,
            SystemInfoVO pSysInfo)
        {
            // first calculate total expense and income
            _vo.TotalExpense = CalculateExpensesTotal(pED_PL_Customisation, pSysInfo);
            _vo.TotalIncome = CalculateIncomeTotal(pSysInfo);
            // Closing balance is opening minus expenses plus incomes; opening 100, expenses 30 and
            // incomes 50 give 120. All three values change in memory even when pSave is false.
            _vo.ClosingBalance = _vo.OpeningBalance - _vo.TotalExpense + _vo.TotalIncome;
            if (pSave) saveTotals(pChangeUser, pChangeLog);
        }

        public void saveTotals(UserVO pChangeUser, bool pChangeLog)
        {
            // Writes whatever totals _vo holds now, without computing them again.
            DiaryDO.Instance.updateTotals(_vo, pChangeUser, pChangeLog);
        }
        #endregion

        // --------------------------------
        #region o get total amount for a type
        public double getTypeTotalAmount(EntryTypeVO pType)
        {
            double __retVal = 0.0;
            loadEntries();
            // Every cached entry of the type counts, whatever its status or payment type, unlike
            // the calculated totals.
            foreach (EntryVO __current in _entries)
            {
                if (__current.Type.IsIdEqual(pType))
                    __retVal += __current.Amount;
            }
            return __retVal;
        }
        #endregion

        // --------------------------------
        public static DataSet repMonthlyExpenseOverview(DiaryVO.RepMonthExpenseOverviewFLTR pFilter,
            string pTerritory)
            => repMonthlyExpenseOverview(pFilter, pTerritory, false, false, false);
        public static DataSet repMonthlyExpenseOverview(DiaryVO.RepMonthExpenseOverviewFLTR pFilter,
            string pTerritory, bool showNettoAmount, bool showBudgets, bool showInAnnualOnly)
        {
            return DiaryDO.Instance.repMonthlyExpenseOverview(pFilter, pTerritory, showNettoAmount, showBudgets,
                showInAnnualOnly);
        }

        public static DataSet repDayOverviewByTypes(DiaryVO pDiary)
        {
            return DiaryDO.Instance.repDayOverviewByTypes(pDiary);
        }

        public static List<UserVO> listUsersForAdmin(UserVO pAdmin)
        {
            return DiaryDO.Instance.listUsersForAdmin(pAdmin);
        }
        public static double[] listVATs()
        {
            return DiaryDO.Instance.listVATs();
        }

        // -----------------------
        // calculation methods
        public double CalculateExpensesTotal(bool pED_PL_Customisation)
        {
            // With no SystemInfoVO, no entry type is excluded from the sum.
            return CalculateExpensesTotal(pED_PL_Customisation, null);
        }
        public double CalculateExpensesTotal(bool pED_PL_Customisation, SystemInfoVO pSysInfo)
        {
            double totalSum = 0.0;
            foreach (EntryVO entry in this.Expenses)
            {
                // Each non-deleted cash expense adds EntryBO.GetAmount for the customisation flag.
                if (entry.Status != EntryVO.EntryStatus.Deleted
                    && entry.Status != EntryVO.EntryStatus.Deleted
                    && EDPaymentTypeBO.IsCash(entry.PaymentType)
                )
                {
                    if (pSysInfo != null)
                    {
                        // With pSysInfo given, entries whose TypeKey is in
                        // ED_ExpInc_ExcludeFromBalanceList are skipped.
                        if (!pSysInfo.ED_ExpInc_ExcludeFromBalanceList.Contains(entry.Type.TypeKey))
                            totalSum += new EntryBO(entry).GetAmount(pED_PL_Customisation);
                    }
                    else
                        totalSum += new EntryBO(entry).GetAmount(pED_PL_Customisation);
                }
            }
            return totalSum;
        }

        // ----------------------
        // update the sequence on a list of entry subscriptions to get the right order
        public void UpdateEntriesNoSequence(List<EntryVO> pEntriesList, UserVO pChangeUser, bool pChangeLog)
        {
            // Numbers run 1, 2, 3 in the caller's list order, and only entries whose No differs
            // are saved; numbers 1, 3 and 4 become 1, 2 and 3 with two saves. The cache order is
            // not touched.
            int __seq = 0;
            foreach (EntryVO __entry in pEntriesList)
            {
                __seq++;
                if (__entry.No != __seq)
                {
                    __entry.No = __seq;
                    new EntryBO(__entry).save(pChangeUser, pChangeLog);
                }
            }
        }

        // -----------------------
        // static functions
        public static ArrayList getDiariesToSetToNewStatus(DiaryVO.DiaryStatus newStatus, UserVO owner, DateTime date,
            UserVO currentUser, bool allowChangesByOtherUser)
        {
            ArrayList diaries = listForOwner(owner);
            ArrayList retDiaries = new ArrayList();
            // Time of day is dropped so the date compares to period dates by day.
            DateTime clDate = new DateTime(date.Year, date.Month, date.Day);
            // Only Open and Closed are handled; any other status gives an empty list.
            switch (newStatus)
            {
                case DiaryVO.DiaryStatus.Open:
                    for (int i = 0; i < diaries.Count; i++)
                    {
                        DiaryVO tmpDiary = (DiaryVO)diaries[i];
                        // A diary qualifies when it is open and its period covers the date, start
                        // included and close excluded, or when it is open or closed with a set
                        // ReopenedTo later than the date.
                        if (!(tmpDiary.Status == DiaryVO.DiaryStatus.Open && tmpDiary.Period.DateStart <= clDate &&
                              tmpDiary.Period.DateClose > clDate))
                            if (!((tmpDiary.Status == DiaryVO.DiaryStatus.Closed ||
                                   tmpDiary.Status == DiaryVO.DiaryStatus.Open) &&
                                  (tmpDiary.ReopenedTo != DateTime.MinValue && tmpDiary.ReopenedTo > clDate))) continue;

                        // Without allowChangesByOtherUser, nothing is added unless currentUser has
                        // the owner's id; the check uses the owner argument, not each diary's
                        // owner.
                        if (!allowChangesByOtherUser)
                        {
                            if (!currentUser.Id.Equals(owner.Id))
                                continue;
                        }

                        retDiaries.Add(tmpDiary);
                    }

                    break;
                case DiaryVO.DiaryStatus.Closed:
                    for (int i = 0; i < diaries.Count; i++)
                    {
                        DiaryVO tmpDiary = (DiaryVO)diaries[i];
                        // Only open diaries are candidates for closing.
                        if (!(tmpDiary.Status == DiaryVO.DiaryStatus.Open || tmpDiary.Status == DiaryVO.DiaryStatus.Open))
                            continue;

                        // Same deadline as IsEditable: the later of the close date and ReopenedTo,
                        // so a diary qualifies from the day it stops being editable.
                        DateTime __deadline = tmpDiary.Period.DateClose < tmpDiary.ReopenedTo ? tmpDiary.ReopenedTo : tmpDiary.Period.DateClose;

                        if (!(__deadline <= clDate))
                            continue;

                        if (!allowChangesByOtherUser)
                        {
                            if (!currentUser.Id.Equals(owner.Id))
                                continue;
                        }

                        retDiaries.Add(tmpDiary);
                    }

                    break;
            }

            return retDiaries;
        }

        public static DiaryBO getNextDiary(DiaryVO diary, UserVO pChangeUser, bool pChangeLog)
        {
            PeriodVO tmpPeriod = ExpenseDiaryPeriodSL.Instance.getNextPeriod(diary.Period);
            DiaryBO tmpDiary = new DiaryBO();
            // autoGenerate finds the owner's diary for the next period or creates it when
            // pChangeUser is the owner and that period has not yet closed; otherwise this returns
            // null.
            if (tmpDiary.autoGenerate(diary.Owner, tmpPeriod, pChangeUser, pChangeLog))
                return tmpDiary;
            return null;
        }

        public static DiaryBO getPrevDiary(DiaryVO diary)
        {
            PeriodVO tmpPeriod = ExpenseDiaryPeriodSL.Instance.getPrevPeriod(diary.Period);
            DiaryBO tmpDiary = new DiaryBO();
            // Only looks up the previous period's diary and never creates one, returning null when
            // there is none.
            if (tmpDiary.find(diary.Owner, tmpPeriod))
                return tmpDiary;
            return null;
        }

        public static void copyBalances(DiaryBO oldDiary, DiaryBO newDiary, bool pED_PL_Customisation,
            UserVO pChangeUser, bool pChangeLog)
        {
            // The old closing balance is converted from the old diary's currency into the primary
            // currency for the new period's start day.
            double amnt =
                CurrencyBO.getAmountInPrimaryCurrencyForDate(oldDiary.Values.ClosingBalance, oldDiary.Values.Currency,
                    newDiary.Values.Period.DateStart);
            newDiary.Values.OpeningBalance = amnt;
            // Recomputes the new diary's totals from its entries with no type exclusions and saves
            // them, so its closing balance follows the carried opening balance.
            newDiary.updateTotals(true, pChangeUser, pED_PL_Customisation, pChangeLog);
        }

        /*
          This function will update the totals of this diary but ONLY IF  the income & outcome totals of this diary does not
          match the total of its additional records of its own type. on that case the owner & commit is to related to the userVO
          */
        public void autoUpdateTotals(UserVO pOwner, UserVO pChangeUser, bool pED_PL_Customisation, bool pChangeLog)
        {
            // Without a SystemInfoVO, no entry types are excluded when the totals are compared.
            autoUpdateTotals(pOwner, pChangeUser, pED_PL_Customisation, pChangeLog, null);
        }
        /*
          This function will update the totals of this diary but ONLY IF  the income & outcome totals of this diary does not
          match the total of its additional records of its own type. on that case the owner & commit is to related to the userVO
          */
        public void autoUpdateTotals(UserVO pOwner, UserVO pChangeUser, bool pED_PL_Customisation, bool pChangeLog,
            SystemInfoVO pSysInfo)
        {
            // does this diary belong to this user, in order to proceed
            if (!Values.Owner.Id.Equals(pOwner.Id)) return;
            // ok.. lets get down and dirty
            double totalIncome = CalculateIncomeTotal(pSysInfo);
            // The doubles are compared exactly, so even a tiny rounding difference counts as a
            // mismatch and leads to a save.
            if (this.Values.TotalIncome != totalIncome)
            {
                updateTotals(true, pChangeUser, pED_PL_Customisation, pChangeLog, pSysInfo);
                return;
            }
            double totalExpense = CalculateExpensesTotal(pED_PL_Customisation, pSysInfo);
            if (this.Values.TotalExpense != totalExpense)
            {
                updateTotals(true, pChangeUser, pED_PL_Customisation, pChangeLog, pSysInfo);
                return;
            }
            // This check catches an OpeningBalance changed since totals were last saved while
            // income and expense still match.
            double closingBalance = this.Values.OpeningBalance + totalIncome - totalExpense;
            if (this.Values.ClosingBalance != closingBalance)
            {
                updateTotals(true, pChangeUser, pED_PL_Customisation, pChangeLog, pSysInfo);
                return;
            }
        }

        public void autoUpdateTotals(UserVO pChangeUser, bool pED_PL_Customisation, bool pChangeLog)
        {
            // The change user also acts as owner, so the update happens only when that user owns
            // this diary.
            autoUpdateTotals(pChangeUser, pChangeUser, pED_PL_Customisation, pChangeLog);
        }

        public bool setOpeningBalance(double pOpenBalance, string pCurrency, bool pRecalcFollowing,
            UserVO pChangeUser, bool pChangeLog)
        {
            // An empty territory is passed; the overload below lets a caller give one.
            return DiaryDO.Instance.setOpeningBalance(_vo, pOpenBalance, pCurrency, pRecalcFollowing, pChangeUser, "",
                pChangeLog);
        }
        public bool setOpeningBalance(double pOpenBalance, string pCurrency, bool pRecalcFollowing,
            UserVO pChangeUser, string pTerritory, bool pChangeLog)
        {
            return DiaryDO.Instance.setOpeningBalance(_vo, pOpenBalance, pCurrency, pRecalcFollowing, pChangeUser,
                pTerritory, pChangeLog);
        }

        public bool recalculateTotals(bool pRecalcIncExp, UserVO pChangeUser, bool pChangeLog)
        {
            // As with setOpeningBalance, this overload passes an empty territory.
            return DiaryDO.Instance.recalculateTotals(_vo, pRecalcIncExp, pChangeUser, "", pChangeLog);
        }

        public bool recalculateTotals(bool pRecalcIncExp, UserVO pChangeUser, string pTerritory, bool pChangeLog)
        {
            return DiaryDO.Instance.recalculateTotals(_vo, pRecalcIncExp, pChangeUser, pTerritory, pChangeLog);
        }
        public static void reviewAllDiariesTransferStatus(OrgUnitVO pOrgUnit, PeriodVO pPeriod, UserVO pUser, bool pChangeLog)
        {
            DiaryDO.Instance.reviewAllDiariesTransferStatus(pOrgUnit, pPeriod, pUser, pChangeLog);
        }
        public static IEnumerable<DiaryVO> generateDiariesForPeriods(UserVO pOwner, List<PeriodVO> pPeriods)
        {
            return DiaryDO.Instance.GenerateDiariesForPeriods(pOwner, pPeriods);
        }
        public static DataSet generateMissingDiaries(UserVO pOwner, DateTime pDateStart, ArrayList pClientPeriods)
        {
            return DiaryDO.Instance.generateMissingDiaries(pOwner, pDateStart, pClientPeriods);
        }

        public static void SyncSaveTable(DataTable pTable)
        {
            foreach (DataRow __row in pTable.Rows)
            {
                // Each row is saved with dontUpdateOpenBalance true, and the results are not read,
                // so a row that fails does not stop the loop.
                SyncSave(__row, true);
            }
        }
        public static string mapStatusEnum(DiaryVO.DiaryStatus pStatus)
        {
            return DiaryDO.Instance.mapStatusEnum(pStatus);
        }

        public static List<DiaryVO> ListForPeriod(Guid pPeriodId)
        {
            return DiaryDO.Instance.ListForPeriod(pPeriodId);
        }

        public static List<DiaryVO> ListFutureForUser(Guid pPeriodId, Guid pUserId)
        {
            return DiaryDO.Instance.ListFutureForUser(pPeriodId, pUserId);
        }

        public static List<OpenBalanceVO> ListOpenBalancesForPeriod(Guid pPeriodId)
        {
            return DiaryDO.Instance.ListOpenBalancesForPeriod(pPeriodId);
        }

        public static List<OpenBalanceVO> ListFutureOpenBalances(Guid pPeriodId, Guid pUserId)
        {
            return DiaryDO.Instance.ListFutureOpenBalances(pPeriodId, pUserId);
        }

        private static int getExpectedPeriodIndex(List<PeriodVO> periodsList, PeriodVO searchedPeriod)
        {
            for(int i = 0; i < periodsList.Count; i++)
            {
                // Scans in list order and stops at the first period starting on or after the
                // searched start; starts on days 1, 10 and 20 with a search for day 15 give 2.
                if(DateTime.Compare(searchedPeriod.DateStart, periodsList[i].DateStart) <= 0)
                {
                   return i;
                }
            }
            // When every period starts earlier, the count is returned, so the caller keeps the
            // whole tail and trims only from the front.
            return periodsList.Count;
        }

        public double CalculateIncomeTotal(SystemInfoVO pSysInfo)
        {
            double totalSum = 0.0;
            foreach (EntryVO entry in this.Icomes)
            {
                // Incomes of every payment type count, while expenses count only cash entries, so
                // ClosingBalance mixes both scopes.
                if (entry.Status != EntryVO.EntryStatus.Deleted && entry.Status != EntryVO.EntryStatus.Deleted)
                {
                    if (pSysInfo != null)
                    {
                        if (!pSysInfo.ED_ExpInc_ExcludeFromBalanceList.Contains(entry.Type.TypeKey))
                            totalSum += entry.Amount;
                    }
                    else
                        totalSum += entry.Amount;
                }
            }
            return totalSum;
        }
        public List<PrintTemplateVO> GetMonthlyPrintTemplates(List<RoleVO> roles)
        {
            // Uses the linked Period's start and end dates, so Period must be set before this is
            // called.
            return PrintTemplateBO.FindTemplatesForRolesAndDates(roles, Values.Period.DateStart, Values.Period.DateEnd);
        }

        public static double GetSumForTargetPeriodAndTypes(Guid targetId, DateTime dateFrom, DateTime dateTo, List<string> ExpenseTypeList, EntryVO excludedEntry)
        {
            return DiaryDO.Instance.GetSumForTargetPeriodAndTypes(targetId, dateFrom, dateTo, ExpenseTypeList, excludedEntry);
        }

        public double CalculateExpensesTotalNET(SystemInfoVO pSysInfo)
        {
            // Same filter and exclusions as CalculateExpensesTotal, but it sums AmountNet
            // directly, with no customisation flag.
            double totalSum = 0.0;
            foreach (EntryVO entry in this.Expenses)
            {
                if (entry.Status != EntryVO.EntryStatus.Deleted
                    && entry.Status != EntryVO.EntryStatus.Deleted
                    && EDPaymentTypeBO.IsCash(entry.PaymentType)
                )
                {
                    if (pSysInfo != null)
                    {
                        if (!pSysInfo.ED_ExpInc_ExcludeFromBalanceList.Contains(entry.Type.TypeKey))
                            totalSum += entry.AmountNet;
                    }
                    else
                        totalSum += entry.AmountNet;
                }
            }
            return totalSum;
        }

        public void UpdateDriversLogEntry(CopyValuesFromTrackingDiarySetting setting, EntryTypeVO expenseTypePositive, EntryTypeVO expenseTypeNegative, EDPaymentTypeVO paymentType, double value, UserVO dataowneruser, UserVO changeuser, bool isImpersonating)
        {
            var TrackingDiaryValueKey = setting.TrackingDiaryValueKey;
            var EntryDescription = setting.EntryDescription;
            var iDecimalPlaces = setting.DecimalPlaces;

            // Both types are first cut down to one entry each: RemoveExpense keeps the first
            // cached entry of the type and deletes the rest.
            if(expenseTypePositive != null)
            {
                RemoveExpense(expenseTypePositive, changeuser);
            }

            if(expenseTypeNegative != null)
            {
                RemoveExpense(expenseTypeNegative, changeuser);
            }

            var partner = dataowneruser.CostCenter;

            // Zero or a positive value uses expenseTypePositive and a negative one uses
            // expenseTypeNegative; the amount is stored as the absolute value, so -12.3 becomes
            // 12.3 under the negative type.
            var expenseType = value >= 0 ? expenseTypePositive : expenseTypeNegative;

            if (expenseType != null)
            {
                // An existing entry of the chosen type is reused, so repeated calls update one
                // entry instead of adding more; an entry kept under the other type is left as it
                // is.
                var entryVO = DiaryEntries.Where(e => e.Type != null && e.Type.Id == expenseType.Id).FirstOrDefault();
                EntryBO entryBO = null;

                if (entryVO == null)
                {
                    entryBO = this.CreateNewEntry(expenseType, partner, paymentType, expenseType.IsExpense);
                }
                else
                {
                    entryBO = new EntryBO(entryVO);
                }

                entryBO.Values.Amount = Math.Abs(value);

                // A null or negative DecimalPlaces setting falls back to two places.
                if (iDecimalPlaces != null && iDecimalPlaces >= 0)
                {
                    entryBO.Values.Amount = MathHelper.roundnum(entryBO.Values.Amount, (int)iDecimalPlaces);
                }
                else
                {
                    entryBO.Values.Amount = MathHelper.roundnum(entryBO.Values.Amount, 2);
                }

                // The entry is dated on the period's last day and gets the setting's description
                // and, as its only cost center, the data owner's CostCenter.
                entryBO.Values.Date = this.Values.Period.DateEnd;
                entryBO.Values.Description = EntryDescription;
                entryBO.ProcessSelectedCostCenters(new List<CostCenterVO>() {partner});
                entryBO.save(changeuser, isImpersonating);
                // addEntry puts the saved values into the cache by id, so later views see them
                // without a reload.
                this.addEntry(entryBO.Values);
            }
        }

        private void RemoveExpense(EntryTypeVO expenseType, UserVO user)
        { 
            // Skip(1) keeps the first matching entry in cache order; ToList takes a snapshot so
            // removeEntry can change _entries while the loop runs.
            foreach (var ent in DiaryEntries.Where(e => e.Type != null && e.Type.Id == expenseType.Id).Skip(1).ToList())
            {
                if(ent != null)
                {
                    // Flag is set to "D" on the entry before EntryBO.delete is called with change
                    // logging off, and the entry is then dropped from the cache.
                    ent.Flag = "D";
                    var bo = new EntryBO(ent);
                    bo.delete(user, false);
                    this.removeEntry(ent);
                }
            }
        }
    }
}
