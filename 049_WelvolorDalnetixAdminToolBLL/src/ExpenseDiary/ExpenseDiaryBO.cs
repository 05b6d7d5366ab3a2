/*
 * Reads expense-diary data (periods, expense and income types, diaries with open balances,
 * entries, statuses, currencies, exchange rates, org-unit assignments and print templates) from
 * the core business objects and turns it into this tool's value objects. Each record goes through
 * ExpenseDiaryFactory, and then, where a flag asks for it, pending change requests are laid over
 * the list before it is filtered or sorted. Several methods build on each other: GetPeriods uses
 * ListPeriods, ListExpenseTypeAssignments uses ListExpenseTypes, and
 * ListFutureDiariesForRecalculate uses ListFutureDiaries and GetPeriods. Each data method rethrows
 * any failure as a BusinessException that keeps the original exception as its inner exception.
 * Callers reach the class through one shared, lazily created instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.BLHelper.Interface;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.RPE;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using System.Linq;
using ExpenseTypeDetailVO = Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary.ExpenseTypeDetailVO;
using OpenBalanceVO = Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary.OpenBalanceVO;
using UserVO = TelsaVio.Core.Values.UserVO;

namespace Welvolor.Dalnetix.AdminTool.BLL.ExpenseDiary
{
    /// <summary>
    /// Summary description for ExpenseDiaryBO.
    /// </summary>
    public class ExpenseDiaryBO : BaseBO, IExpenseDiaryBO
    {
        #region Singleton
        /// <summary>
        /// Backing field for the shared instance; it stays null until Instance is first read.
        /// </summary>
        protected static ExpenseDiaryBO _instance;
        public static ExpenseDiaryBO Instance
        {
            get
            {
                // The object is created on the first read, and every later read returns that same
                // object.
                if (_instance == null)
                {
                    _instance = new ExpenseDiaryBO();
                }
                return _instance;
            }
        }
        /// <summary>
        /// The constructor is protected, so outside code must go through Instance; subclasses can
        /// still call it.
        /// </summary>
        protected ExpenseDiaryBO() { }
        #endregion //Singleton

        #region Period

        #region ListPeriods
        /// <summary>
        /// Gets all EDPeriods in current Server, or only those of the given year.
        /// </summary>
        public List<EDPeriodVO> ListPeriods(int? pYear, bool pApplyRPEData)
        {
            // Both branches produce PeriodVO sequences, so the rest of the method does not care
            // which query ran.
            try
            {
                //(1) Get all periods
                List<EDPeriodVO> lstEDPeriodVO = new List<EDPeriodVO>();
                IEnumerable<PeriodVO> lstPeriodVO = null;
                // A null year means every period is loaded. Otherwise the core layer narrows the
                // query to that year.
                if (pYear == null)
                    lstPeriodVO = PeriodBO.listAll().ToArray(typeof(PeriodVO)) as IEnumerable<PeriodVO>;
                else
                    lstPeriodVO = PeriodBO.ListPeriodsForYear((int)pYear);

                foreach (PeriodVO item in lstPeriodVO)
                {
                    EDPeriodVO voEDPeriodVO = ExpenseDiaryFactory.CreateEDPeriodVO(item);
                    lstEDPeriodVO.Add(voEDPeriodVO);
                }

                //(2) Apply all pending requests to all grids :(
                if (pApplyRPEData)
                {
                    // The change overlay runs only on request, so callers that need stored data
                    // alone pass false.
                    lstEDPeriodVO = ApplyChangesToList<EDPeriodVO>(lstEDPeriodVO);
                    // The year filter runs again after the overlay, so every period returned still
                    // starts in pYear. For example, with pYear 2024, a period starting 1 Mar 2024
                    // is kept and one starting 1 Dec 2023 is dropped. A period with no
                    // DateValidFrom makes .Value throw here.
                    if (pYear != null)
                        lstEDPeriodVO = lstEDPeriodVO.Where(period => period.DateValidFrom.Value.Year == pYear).ToList();
                }
                return lstEDPeriodVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion ListPeriods
        #region ListPeriodsFromTo

        /// <summary>
        /// Gets all EDPeriods in current Server between the <paramref name="from"/> and the <paramref name="to"/>
        /// </summary>
        /// <param name="from">start date</param>
        /// <param name="to">end date</param>
        /// <param name="pApplyRPEData">if true all pending requests are applied</param>
        public List<EDPeriodVO> ListPeriodsFromTo(DateTime from, DateTime to, bool pApplyRPEData)
        {
            try
            {
                //(1) Get all periods
                List<EDPeriodVO> lstEDPeriodVO = new List<EDPeriodVO>();
                IEnumerable<PeriodVO> lstPeriodVO = null;

                // The core query already limits the periods to the date range. The range is
                // checked again only when changes are applied.
                lstPeriodVO = PeriodBO.ListPeriodsFromTo(from, to);

                foreach (PeriodVO item in lstPeriodVO)
                {
                    EDPeriodVO voEDPeriodVO = ExpenseDiaryFactory.CreateEDPeriodVO(item);
                    lstEDPeriodVO.Add(voEDPeriodVO);
                }

                //(2) Apply all pending requests to all grids :(
                if (pApplyRPEData)
                {
                    lstEDPeriodVO = ApplyChangesToList(lstEDPeriodVO);
                    // After the overlay, a period is kept only if it lies entirely inside [from,
                    // to], with both ends inclusive. For example, with from 1 Jan and to 31 Mar, a
                    // period running 1 Feb to 28 Feb is kept and one running 15 Mar to 15 Apr is
                    // dropped.
                    lstEDPeriodVO = lstEDPeriodVO
                        .Where(period => period.DateValidFrom.Value >= from && period.DateValidTo.Value <= to)
                        .ToList();

                }
                return lstEDPeriodVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion ListPeriodsFromTo
        #region GetPeriods

        /// <summary>
        /// Gets all EDPeriods in current Server that start on or after <paramref name="From"/>
        /// </summary>
        /// <param name="From">start date</param>
        /// <param name="ApplyRPE">if true all pending requests are applied</param>
        public List<EDPeriodVO> GetPeriods(DateTime From, bool ApplyRPE = true)
        {
            try
            {
                // This reuses ListPeriods across all years and then keeps periods whose start is
                // on or after From. Periods with no start date are skipped by the explicit null
                // check rather than throwing. ApplyRPE defaults to true, so pending changes are
                // included unless the caller opts out.
                return ListPeriods(null, ApplyRPE).Where(_period => 
                    (_period.DateValidFrom != null && _period.DateValidFrom >= From)).ToList();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion GetPeriods

        #endregion  //Period

        #region ExpenseType and SubType

        #region ListExpenseTypes
        /// <summary>
        /// Gets all ED ExpenseTypes
        /// </summary>
        /// <param name="pApplyRPEData">if TRUE all pending requests (PENDING UPDATE, NEW, and DELETED) are applied to all grids :(</param>
        /// <param name="pLoadDetails">if TRUE load details also</param>
        /// <returns>returns list of all ED ExpenseTypes</returns>
        public List<ExpenseTypeVO> ListExpenseTypes(bool pApplyRPEData, bool pLoadDetails, bool pAddEmptyItem)
        {
            try
            {
                List<ExpenseTypeVO> lstEDExpenseTypeVO = new List<ExpenseTypeVO>();
                // One entry-type list serves both expense and income types. This method keeps only
                // the entries flagged IsExpense.
                EntryTypeBO ed = new EntryTypeBO();
                List<EntryTypeVO> lstExpenseTypeVO = ed.List();

                foreach (EntryTypeVO item in lstExpenseTypeVO)
                {
                    if (item.IsExpense)
                    {
                        // Details are fetched one type at a time, which adds one lookup per
                        // expense type. ListExpenseTypeAssignments relies on these details being
                        // loaded.
                        if (pLoadDetails)
                        {
                            item.ExpenseTypeDetail = EntryTypeBO.FindDetail(item.Id);
                        }

                        ExpenseTypeVO voEDExpenseTypeVO = ExpenseDiaryFactory.CreateExpenseTypeVO(item);
                        lstEDExpenseTypeVO.Add(voEDExpenseTypeVO);
                    }
                }

                //(2) Apply all pending requests to all grids :(
                if (pApplyRPEData)
                {
                    // The overlay runs before sorting, so pending new or edited types take their
                    // Sorder place along with the stored ones.
                    lstEDExpenseTypeVO = ApplyChangesToList(lstEDExpenseTypeVO);
                }

                // Types are sorted ascending by Sorder. List.Sort is not stable, so types with
                // equal Sorder may come out in any relative order.
                lstEDExpenseTypeVO.Sort(delegate(ExpenseTypeVO t1, ExpenseTypeVO t2) { return t1.Sorder.CompareTo(t2.Sorder); });

                // The placeholder is inserted after sorting, at index 0. This keeps it first
                // whatever the Sorder values are. It has Guid.Empty as its id and no Detail.
                if (pAddEmptyItem)
                {
                    ExpenseTypeVO voEmptyItem = new ExpenseTypeVO();
                    voEmptyItem.Id = Guid.Empty;
                    voEmptyItem.Name = "None";
                    lstEDExpenseTypeVO.Insert(0, voEmptyItem);
                }
                
                return lstEDExpenseTypeVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion ListExpenseTypes

        #region GetExpenseTypeDetails

        /// <summary>
        /// Loads the details of the given ED ExpenseType from database.
        /// </summary>
        /// <param name="pVO"></param>
        /// <returns>returns requested ExpenseType</returns>
        public ExpenseTypeVO GetExpenseTypeForDetail(ExpenseTypeVO pVO, bool pApplyRPEData)
        {
            try
            {
                // The stored detail is converted and attached to the caller's own pVO before any
                // change is applied. The caller's object is therefore modified even when a
                // different instance is returned.
                ExpenseTypeDetailVO voExpenseTypeDetailVO = ExpenseDiaryFactory.CreateExpenseTypeDetailVO(EntryTypeBO.FindDetail(pVO.Id), pVO.Id);
                pVO.Detail = voExpenseTypeDetailVO;

                if (pApplyRPEData)
                {
                    // ApplyChangesToItem may return a different object, so pVO is reassigned
                    // before the descriptions are sorted.
                    pVO = ApplyChangesToItem(pVO);
                }

                // Descriptions are sorted ascending by Sorder after the overlay, so pending
                // descriptions are ordered together with the stored ones.
                pVO.Detail.Descriptions.Sort(delegate(ExpenseTypeDescriptionVO d1, ExpenseTypeDescriptionVO d2) { return d1.Sorder.CompareTo(d2.Sorder); });

                return pVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion GetExpenseTypeDetails

        #region ListExpenseTypeAssignments
        /// <summary>
        /// Gets all ED ExpenseTypePaymentTypes and apply all pending requests
        /// </summary>
        /// <returns>returns list of all ED ExpenseTypePaymentTypes</returns>
        public List<ExpenseTypePaymentTypeVO> ListExpenseTypeAssignments()
        {
            try
            {
                // The call asks for changes applied, details loaded and no placeholder item. The
                // "None" placeholder has no Detail, so its PaymentTypes could not be read below.
                List<ExpenseTypeVO> voEDExpenseTypes = ListExpenseTypes(true, true, false);
                List<ExpenseTypePaymentTypeVO> voExpenseTypePaymentTypes = new List<ExpenseTypePaymentTypeVO>();
                // Payment types are concatenated in the Sorder order of their expense types, with
                // no de-duplication.
                foreach (ExpenseTypeVO item in voEDExpenseTypes)
                {
                    voExpenseTypePaymentTypes.AddRange(item.Detail.PaymentTypes);
                }

                return voExpenseTypePaymentTypes;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }

        }
        #endregion

        #region ListDefaultVATs

        /// <summary>
        /// Gets all default ED VATs
        /// </summary>
        /// <returns>List of all ED VATs</returns>
        public List<double> ListDefaultVATs()
        {
            try
            {
                // The VAT values are copied into a new List<double> so that the caller gets a list
                // it can change.
                return new List<double>(DiaryBO.listVATs());
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }

        }

        #endregion ListDefaultVATs

        #region ListDiaries
        /// <summary>
        /// Gets all ED Diaries
        /// </summary>
        /// <returns>returns list of all ED Diaries</returns>
        public List<ExpenseDiaryVO> ListDiaries(Guid pExpensePeriodId)
        {
            try
            {
                List<ExpenseDiaryVO> lstEDExpenseDiaryVO = new List<ExpenseDiaryVO>();

                List<OpenBalanceVO> lstEDOpenBalanceVO = new List<OpenBalanceVO>();
                // The open balances for the period are loaded and converted once. Each diary is
                // then matched against this list instead of being queried on its own.
                foreach (TelsaVio.Core.Values.Finance.ExpenseDiary.OpenBalanceVO balanceVO in DiaryBO.ListOpenBalancesForPeriod(pExpensePeriodId))
                {
                    OpenBalanceVO voEDBalanceVO = ExpenseDiaryFactory.CreateOpenBalanceVO(balanceVO);
                    lstEDOpenBalanceVO.Add(voEDBalanceVO);
                }

                List<DiaryVO> lstExpenseDiaryVO = DiaryBO.ListForPeriod(pExpensePeriodId);
                foreach (DiaryVO diaryVO in lstExpenseDiaryVO)
                {
                    ExpenseDiaryVO voEDExpenseDiaryVO = ExpenseDiaryFactory.CreateExpenseDiaryVO(diaryVO);

                    // Find returns the first balance whose DiaryId equals the diary's Id, or null
                    // when none matches, so Balance can be null. Matching happens before the
                    // change overlay, so the lookup uses stored diary ids.
                    voEDExpenseDiaryVO.Balance = lstEDOpenBalanceVO.Find(delegate(OpenBalanceVO b) { return b.DiaryId == voEDExpenseDiaryVO.Id; });
                    lstEDExpenseDiaryVO.Add(voEDExpenseDiaryVO);
                }

                //(3) Apply all pending requests to all grids :(
                lstEDExpenseDiaryVO = RequestObjectContainer.ApplyChangesToList(lstEDExpenseDiaryVO);

                return lstEDExpenseDiaryVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion ListDiaries

        #region ListFutureDiaries
        /// <summary>
        /// Gets all ED Diaries
        /// </summary>
        /// <returns>returns list of all ED Diaries</returns>
        public List<ExpenseDiaryVO> ListFutureDiaries(Guid pExpensePeriodId, Guid pUserId)
        {
            try
            {
                List<ExpenseDiaryVO> lstEDExpenseDiaryVO = new List<ExpenseDiaryVO>();

                List<OpenBalanceVO> lstEDOpenBalanceVO = new List<OpenBalanceVO>();
                // The same balance-matching pattern as ListDiaries is used, but both the balances
                // and the diaries are limited to the given user and to periods after
                // pExpensePeriodId.
                foreach (TelsaVio.Core.Values.Finance.ExpenseDiary.OpenBalanceVO balanceVO in DiaryBO.ListFutureOpenBalances(pExpensePeriodId, pUserId))
                {
                    OpenBalanceVO voEDBalanceVO = ExpenseDiaryFactory.CreateOpenBalanceVO(balanceVO);
                    lstEDOpenBalanceVO.Add(voEDBalanceVO);
                }

                List<DiaryVO> lstExpenseDiaryVO = DiaryBO.ListFutureForUser(pExpensePeriodId, pUserId);

                foreach (DiaryVO diaryVO in lstExpenseDiaryVO)
                {
                    ExpenseDiaryVO voEDExpenseDiaryVO = ExpenseDiaryFactory.CreateExpenseDiaryVO(diaryVO);

                    // Balance is null for a future diary that has no matching open balance.
                    voEDExpenseDiaryVO.Balance = lstEDOpenBalanceVO.Find(delegate(OpenBalanceVO b) { return b.DiaryId == voEDExpenseDiaryVO.Id; });
                    lstEDExpenseDiaryVO.Add(voEDExpenseDiaryVO);
                }

                //(3) Apply all pending requests to all grids :(
                lstEDExpenseDiaryVO = RequestObjectContainer.ApplyChangesToList(lstEDExpenseDiaryVO);
                
                return lstEDExpenseDiaryVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion ListDiaries
        #region ListFutureDiaries
        /// <summary>
        /// Gets all ED Diaries
        /// </summary>
        /// <returns>returns list of all ED Diaries</returns>
        public List<ExpenseDiaryVO> ListFutureDiariesForRecalculate(Guid pExpensePeriodId, Guid pUserId)
        {
            try
            {
                // The starting list already has pending changes applied. When no narrowing is
                // possible, the method returns it unchanged.
                List<ExpenseDiaryVO> lstEDExpenseDiaryVO = ListFutureDiaries(pExpensePeriodId, pUserId);
                
                PeriodBO expensePeriodBO = new PeriodBO();
                // If the reference period cannot be found, there is no start date to compare
                // against, so all future diaries are returned.
                if (!expensePeriodBO.find(pExpensePeriodId))
                    return lstEDExpenseDiaryVO;

                DateTime from = expensePeriodBO.Values.DateStart;
                        
                //(2) Get all periods starting on or after given date
                List<EDPeriodVO> lstDateNotOutdatedPeriods = GetPeriods(from);
               //(3) Get periods who owns missing diaries
                ArrayList missingPeriods = PeriodBO.getPeriodsForMissingDiaries(new UserVO(pUserId), from);
                //(4) If there are no missing periods, just return lstEDExpenseDiaryVO
                if (missingPeriods.Count == 0)
                    return lstEDExpenseDiaryVO;
                //(5) Take the first missed period
                PeriodVO firstMissingPeriod = (PeriodVO)missingPeriods[0];

                //Get periods which has not yet been created
                var periodGuids = lstDateNotOutdatedPeriods.
                        Where(_period => _period.DateValidFrom > from && _period.DateValidFrom < firstMissingPeriod.DateStart).
                        Select(_period => _period.Id).
                        ToList();
                
                //Get diaries for those periodsONLY
                lstEDExpenseDiaryVO = lstEDExpenseDiaryVO.
                        Where(_diary => periodGuids.Contains(_diary.PeriodId)).
                        ToList();

                return lstEDExpenseDiaryVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion ListDiaries

        #region Get next period's ExpenseDiary

        /// <summary>
        /// Gets the earliest Future(after the ExpensePeriod specified) ED Diary for selected ExpensePeriod and UserID.
        /// </summary>
        /// <returns>returns the next ED Diary</returns>
        public ExpenseDiaryVO GetNextPeriodExpenseDiary(Guid ExpensePeriodID, Guid UserID)
        {
            try
            {
                // The same user-specific future query as ListFutureDiaries is used here, but no
                // open balances are attached.
                List<DiaryVO> lstAllDiaries = DiaryBO.ListFutureForUser(ExpensePeriodID, UserID);
                // Diaries are sorted ascending by DateStarted so that First() picks the earliest
                // one.
                lstAllDiaries.Sort
                (
                   delegate(DiaryVO diary1, DiaryVO diary2)
                   { return diary1.DateStarted.CompareTo(diary2.DateStarted); }
                );

                // Pending changes are applied only to the chosen diary, after the choice is made,
                // so a pending change to DateStarted does not affect which diary is picked. If the
                // user has no future diary, First() throws, and the catch below rethrows that as a
                // BusinessException.
                return RequestObjectContainer.ApplyChangesToItem(ExpenseDiaryFactory.CreateExpenseDiaryVO(lstAllDiaries.First()));
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion ListFutureDiaries

        #region ListEntries
        /// <summary>
        /// Gets all ED Entries
        /// </summary>
        /// <returns>returns list of all ED Entries</returns>
        public List<EDEntryVO> ListEntries(Guid pDiaryId)
        {
            try
            {
                List<EDEntryVO> lstEDEntryVO = new List<EDEntryVO>();
                // A DiaryVO is built from the id alone and used as the key for the entry lookup.
                foreach (EntryVO item in EntryBO.ListForDiary(new DiaryVO(pDiaryId)))
                {
                    EDEntryVO voEDEntryVO = ExpenseDiaryFactory.CreateEDEntryVO(item);
                    lstEDEntryVO.Add(voEDEntryVO);
                }

                // Entries always have pending changes applied.
                lstEDEntryVO = RequestObjectContainer.ApplyChangesToList(lstEDEntryVO);
                
                return lstEDEntryVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion ListEntries

        #region ListIncomeTypes
        /// <summary>
        /// Gets all ED IncomeTypes
        /// </summary>
        /// <returns>returns list of all ED IncomeTypes</returns>
        public List<IncomeTypeVO> ListIncomeTypes(bool pApplyRPEData)
        {
            try
            {
                List<IncomeTypeVO> lstEDIncomeTypeVO = new List<IncomeTypeVO>();
                EntryTypeBO ed = new EntryTypeBO();
                List<EntryTypeVO> lstIncomeTypeVO = ed.List();

                // The same entry-type source as ListExpenseTypes is filtered here on IsIncome. A
                // type flagged as both expense and income appears in both lists.
                foreach (EntryTypeVO item in lstIncomeTypeVO)
                {
                    if (item.IsIncome)
                    {
                        IncomeTypeVO voEDIncomeTypeVO = ExpenseDiaryFactory.CreateIncomeTypeVO(item);
                        lstEDIncomeTypeVO.Add(voEDIncomeTypeVO);
                    }
                }

                //(2) Apply all pending requests to all grids :(
                if (pApplyRPEData)
                {
                    // The overlay comes before the Sorder sort, as it does for expense types.
                    // There is no detail loading and no placeholder item here.
                    lstEDIncomeTypeVO = ApplyChangesToList(lstEDIncomeTypeVO);
                }

                lstEDIncomeTypeVO.Sort
                (
                    delegate(IncomeTypeVO t1, IncomeTypeVO t2)
                    { return t1.Sorder.CompareTo(t2.Sorder); }
                );

                return lstEDIncomeTypeVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion ListIncomeTypes
        #region Status
        /// <summary>
        /// Used to read all statuses for a Diary.
        /// </summary>
        /// <returns>Returns all possible statuses as a list of StaticTypeVO</returns>
        public List<StaticTypeVO> ListStatuses()
        {
            try
            {
                // The list has a fixed order: Open, Closed, CLOSED_NO_SUCCESSOR, then RESERVED. It
                // does not enumerate the enum, so any other enum member is not listed.
                List<StaticTypeVO> voStatuses = new List<StaticTypeVO>();
                DiaryVO.DiaryStatus eStatus;
                eStatus = DiaryVO.DiaryStatus.Open;
                // For the first three statuses, the enum name is passed as both constructor
                // arguments.
                voStatuses.Add(new StaticTypeVO(eStatus.ToString(), eStatus.ToString()));

                eStatus = DiaryVO.DiaryStatus.Closed;
                voStatuses.Add(new StaticTypeVO(eStatus.ToString(), eStatus.ToString()));

                eStatus = DiaryVO.DiaryStatus.CLOSED_NO_SUCCESSOR;
                voStatuses.Add(new StaticTypeVO(eStatus.ToString(), eStatus.ToString()));

                // The RESERVED entry differs from the other three: its first argument is an empty
                // string and its second is the RESERVED name.
                voStatuses.Add(new StaticTypeVO(String.Empty, DiaryVO.DiaryStatus.RESERVED.ToString()));

                return voStatuses;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion //Status



        #endregion


        /// <summary>
        /// Every currency is loaded and converted. The applyChanges flag is passed into the
        /// ApplyChanges extension rather than being checked here, and it defaults to true.
        /// </summary>
        public List<CurrencyVO> ListCurrencies(bool applyChanges = true)
        {
            try
            {
                return TelsaVio.Core.Objects.Finance.CurrencyBO.listAll().Select(ExpenseDiaryFactory.CreateCurrencyVO).ApplyChanges(applyChanges).ToList();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// The parameter order is validTo first, then validFrom. Callers using positional arguments
        /// must pass the end of the range before the start.
        /// </summary>
        public List<ExchangeRateVO> ListExchangeRates(DateTime? validTo = null, DateTime? validFrom = null, bool applyChanges = true)
        {
            try
            {
                // A missing bound becomes DateTime.MinValue or DateTime.MaxValue, so leaving one
                // out makes that side of the range open. The validity filter runs after the
                // overlay, so pending rate changes are filtered too.
                return TelsaVio.Core.Objects.Finance.ExchangeRateBO.listAll().Select(ExpenseDiaryFactory.CreateExchangeRate).ApplyChanges(applyChanges).Where(er => er.IsValid(
                   new DateTime?(validFrom ?? DateTime.MinValue), new DateTime?(validTo ?? DateTime.MaxValue))).ToList();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Reads from database excluded types
        /// </summary>
        /// <returns>Returns list of the types</returns>
        public List<string> ListExcludedTypes()
        {
            try
            {
                // System info is loaded fresh on each call, so the excluded-type list reflects
                // what is stored at call time.
                SystemInfoBO systemInfoBO = new SystemInfoBO();
                systemInfoBO.load();
                // Only this one setting is read from the loaded system info.
                return systemInfoBO.Values.ED_ExpInc_ExcludeFromBalanceList;
             }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }

        }

        public List<EDPeriodOrgUnitVO> GetPeriodOrgUnitsAssigned(Guid pPeriodID)
        {
            try
            {
                List<EDPeriodOrgUnitVO> lstPeriodOrgUnitsVO = new List<EDPeriodOrgUnitVO>();
                // This lists the org-unit assignments of one period, with details, from the core
                // layer.
                List<welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDPeriodOrgUnitVO> lstPeriodOrgUnitsSampleVO = welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.EDPeriodOrgUnitBO.findByEDPeriodWithDetails(pPeriodID);

                foreach (welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDPeriodOrgUnitVO voSampleVO in lstPeriodOrgUnitsSampleVO)
                {
                    EDPeriodOrgUnitVO voPeriodOrgUnitVO = ExpenseDiaryFactory.CreateEDPeriodOrgUnitVO(voSampleVO);
                    lstPeriodOrgUnitsVO.Add(voPeriodOrgUnitVO);
                }

                // A minimal period holding only the id and the converted org units is built so
                // that period-level pending changes, looked up by this id, can be applied to the
                // unit list.
                EDPeriodVO voPeriodVO = new EDPeriodVO();
                voPeriodVO.Id = pPeriodID;
                voPeriodVO.PeriodOrgUnits = lstPeriodOrgUnitsVO;

                // Changes are applied at period level first. Only after that does the next line
                // apply changes to the individual org units in the resulting list.
                voPeriodVO = ApplyChangesToItem(voPeriodVO);

                // The result comes from the updated period's PeriodOrgUnits, not from the list
                // built above, so units the period-level changes add or remove are reflected.
                lstPeriodOrgUnitsVO = ApplyChangesToList(voPeriodVO.PeriodOrgUnits);

                return lstPeriodOrgUnitsVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #region ListExpenseDiaryPrintTemplates
        /// <summary>
        /// Gets all ExpenseDiaryPrintTemplates
        /// </summary>
        /// <returns>returns list of all ExpenseDiaryPrintTemplates</returns>
        public List<EdPrintTemplateVO> ListExpenseDiaryPrintTemplates(bool applyChanges = true)
        {
            try
            {
                // Templates follow the same pipeline as currencies: load all, convert each one
                // through the factory, and then apply pending changes when applyChanges is true,
                // which is the default.
                var templates = EDPrintTemplateBO.List().
                                                    Select(ExpenseDiaryFactory.CreateExpenseDiaryPrintTemplate).
                                                    ApplyChanges(applyChanges).ToList();
                return templates;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion ListExpenseDiaryPrintTemplates
    }
}
