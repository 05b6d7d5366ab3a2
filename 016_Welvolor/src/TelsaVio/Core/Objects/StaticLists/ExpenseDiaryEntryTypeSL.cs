/*
 * Keeps the expense-diary entry types in one lazily created shared instance, with the constructor
 * private so callers go through Instance, whose first access runs reload. reload fills the full
 * sorted list, splits it into expense and income lists, derives the active expense types and loads
 * the payment-type mapping, all of which the lookups and filters then read. The filter methods
 * narrow these lists by use-in-win/web flags and by system-info exclusion pairs of person-type key
 * and entry-type key. A separate cache holds the types assigned to one user over a date range and
 * is rebuilt whenever the user or range changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class ExpenseDiaryEntryTypeSL
    {
        private ExpenseDiaryEntryTypeSL()
        {
        }

        /// <summary>
        /// Set once by LoadDetails so the detail load happens only once per instance.
        /// </summary>
        private bool detailsAreLoaded;
        private List<EntryTypeVO> _list;
        private List<EntryTypeVO> _expenses;
        private List<EntryTypeVO> _incomes;
        /// <summary>
        /// Keyed by payment-type TypeKey; each value lists the expense types allowed for that
        /// payment type together with their win/web flags.
        /// </summary>
        private Dictionary<string, List<PaymentTypeExpenseVO>> _paymentTypeExpenses = new Dictionary<string, List<PaymentTypeExpenseVO>>();
        private static ExpenseDiaryEntryTypeSL s_Instance;

        private List<EntryTypeVO> _UserFilteredListExpenses;
        private List<EntryTypeVO> _UserFilteredListIncomes;
        /// <summary>
        /// The MinValue/MaxValue defaults only matter together with the null user-filtered lists,
        /// which force the first rebuild anyway.
        /// </summary>
        private DateTime _UserFilteredLoadedFrom = DateTime.MinValue;
        private DateTime _UserFilteredLoadedTo = DateTime.MaxValue;
        private UserVO _UserFilteredLoadedUser;

        public static ExpenseDiaryEntryTypeSL Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new ExpenseDiaryEntryTypeSL();
                    s_Instance.reload();
                }
                return s_Instance;
            }
        }

        public List<EntryTypeVO> List
        {
            get { return _list; }
        }

        public List<EntryTypeVO> Expenses
        {
            get { return _expenses; }
        }

        public List<EntryTypeVO> Incomes
        {
            get { return _incomes; }
        }

        public EntryTypeVO DefaultExpense
        {
            get
            {
                //prvo traži onaj koji ima tipkey EXP_OTHER
                foreach (var et in _expenses)
                {
                    // Compared against the list in reload's sort order, so if none matches the
                    // fallback below is the first expense by that order; an empty expense list
                    // gives null.
                    if (et.TypeKey.Equals("EXP_OTHER"))
                        return et;
                }

                //ako nema onda uzme prvi
                if (_expenses.Count > 0)
                    return _expenses[0];
                return null;
            }
        }

        public EntryTypeVO DefaultIncome
        {
            get
            {
                //prvo traži onaj koji ima tipkey INC_OTHER
                foreach (var et in _incomes)
                {
                    // Same rule as DefaultExpense: INC_OTHER first, otherwise the first income by
                    // sort order, or null when there are none.
                    if (et.TypeKey.Equals("INC_OTHER"))
                        return et;
                }

                //ako nema onda uzme prvi
                if (_incomes.Count > 0)
                    return _incomes[0];
                return null;
            }
        }

        public EntryTypeVO CreditCardPaymentIncome
        {
            get
            {
                return getItemByKey("INC_CCPAYMENT");
            }
        }

        public EntryTypeVO getItemById(Guid pId)
        {
            // Searches the full list, so types that are neither expense nor income can still be
            // found here.
            return _list.FirstOrDefault(vo => vo.Id.Equals(pId));

        }

        public EntryTypeVO getItemByKey(string pTypeKey)
        {
            // Incomes are searched before expenses; reload adds a type flagged as both to both
            // lists as the same object, so the order does not change the result for such a type.
            foreach (EntryTypeVO vo in _incomes)
            {
                if (vo.TypeKey.Equals(pTypeKey))
                    return vo;
            }
            return _expenses.Where(et => et.TypeKey.Equals(pTypeKey)).Select(et => et).FirstOrDefault();
        }

        public EntryTypeVO getItemByObjRef(EntryTypeVO pObj)
        {
            if (pObj == null)
                return null;
            // Returns the cached instance with the same Id, not the passed object, so callers get
            // the shared copy.
            return getItemById(pObj.Id);
        }

        public void reload()
        {
            _list = new EntryTypeBO().List();
            _list.Sort(new EntryTypeVO.TypeSortComparer());

            _expenses = new List<EntryTypeVO>();
            _incomes = new List<EntryTypeVO>();

            foreach (EntryTypeVO et in _list)
            {
                // The two checks are independent, so a type flagged as both expense and income
                // lands in both lists.
                if (et.IsExpense)
                {
                    _expenses.Add(et);
                }
                if (et.IsIncome)
                {
                    _incomes.Add(et);
                }
            }

            // A copy of the expense list, so removing hidden types does not touch _expenses; a
            // null hidden list leaves every expense active.
            ActiveExpenseTypes = _expenses.ToList();
            var hidden = SystemInfoBO.LoadExpenseDiaryHiddenTypes();
            if (hidden != null)
                ActiveExpenseTypes.RemoveAll(t => hidden.Contains(t.Id));

            _paymentTypeExpenses = EntryBO.loadPaymentTypeExpensesDictionary();

            // Clearing this makes the next ListExpensesForPerson call run ReloadUserFiltered,
            // which rebuilds both user-filtered lists.
            _UserFilteredListExpenses = null;
        }

        public List<EntryTypeVO> ExpensesForPaymentType(EDPaymentTypeVO pPaymentType)
        {
            return ExpensesForPaymentType(pPaymentType, true, null);
        }

        public List<EntryTypeVO> ExpensesForPaymentType(EDPaymentTypeVO pPaymentType, bool? pUseInWin, bool? pUseInWeb)
        {
            return ExpensesForPaymentTypeAndPersonType(pPaymentType, pUseInWin, pUseInWeb, null, null);
        }

        public List<EntryTypeVO> ExpensesForPaymentTypeAndPersonType(EDPaymentTypeVO pPaymentType, bool? pUseInWin, bool? pUseInWeb, PersonTypeVO pPersonType, SystemInfoVO pSysInfo)
        {
            // A null payment type is treated as cash.
            if (pPaymentType == null)
                pPaymentType = EDPaymentTypeSL.Instance.Cash;

            List<EntryTypeVO> lstTypes = new List<EntryTypeVO>();
            // A payment type with no mapping yields an empty list rather than all expenses.
            if (!_paymentTypeExpenses.ContainsKey(pPaymentType.TypeKey))
                return lstTypes;

            foreach (PaymentTypeExpenseVO ptey in _paymentTypeExpenses[pPaymentType.TypeKey])
            {
                // A null flag means no filtering on that flag; for example pUseInWin = true and
                // pUseInWeb = null keeps only entries with UseInWin true, whatever their UseInWeb.
                if (pUseInWeb.HasValue && ptey.UseInWeb != pUseInWeb.Value)
                    continue;
                if (pUseInWin.HasValue && ptey.UseInWin != pUseInWin.Value)
                    continue;

                lstTypes.Add(ptey.ExpenseType);
            }

            // Without system info, exclusion pairs or a person type the flag-filtered list is
            // returned unchanged.
            if (pSysInfo == null || pSysInfo.ED_ExpInc_excludeForPersonType == null || pSysInfo.ED_ExpInc_excludeForPersonType.Count == 0 || pPersonType == null)
                return lstTypes;

            var lst = new List<EntryTypeVO>();
            foreach (EntryTypeVO et in lstTypes)
            {
                string etks = et.TypeKey;
                // An entry type is dropped when some pair has Key equal to the person type's key
                // and Value equal to this entry type's key.
                if (!pSysInfo.ED_ExpInc_excludeForPersonType.Exists(p => p.Key == pPersonType.TypeKey && p.Value == etks))
                    lst.Add(et);

            }

            return lst;
        }


        /// <summary>
        /// Izlicitani tipovi od strane usera
        /// </summary>
        public List<EntryTypeVO> ActiveExpenseTypes { get; private set; }

        public List<EntryTypeVO> ActiveExpenseTypesForPersonType(PersonTypeVO pPersonType, SystemInfoVO pSysInfo)
        {
            // When nothing is excluded the cached ActiveExpenseTypes list itself is returned, not
            // a copy, so changes by the caller alter the cache.
            if (pSysInfo.ED_ExpInc_excludeForPersonType == null || pSysInfo.ED_ExpInc_excludeForPersonType.Count == 0 || pPersonType == null)
                return ActiveExpenseTypes;
            var lst = new List<EntryTypeVO>();

            foreach (EntryTypeVO et in ActiveExpenseTypes)
            {
                string etks = et.TypeKey;
                if (!pSysInfo.ED_ExpInc_excludeForPersonType.Exists(p => p.Key == pPersonType.TypeKey && p.Value == etks))
                    lst.Add(et);

            }

            return lst;
        }

        public IEnumerable<EntryTypeVO> IncomesForPersonType(PersonTypeVO pPersonType, SystemInfoVO pSysInfo)
        {
            // Unlike ActiveExpenseTypesForPersonType, the no-exclusion case returns a new list
            // copied from the incomes.
            if (pSysInfo.ED_ExpInc_excludeForPersonType == null || pSysInfo.ED_ExpInc_excludeForPersonType.Count == 0 || pPersonType == null)
                return _incomes.ToList();
            var lst = new List<EntryTypeVO>();

            foreach (EntryTypeVO et in _incomes)
            {
                string etks = et.TypeKey;
                if (!pSysInfo.ED_ExpInc_excludeForPersonType.Exists(p => p.Key == pPersonType.TypeKey && p.Value == etks))
                    lst.Add(et);

            }

            return lst;
        }

        public void LoadDetails()
        {
            if (detailsAreLoaded)
                return;

            // Replaces the full list with the detailed one returned from EntryTypeBO.
            _list = EntryTypeBO.LoadDetails(List);

            detailsAreLoaded = true;
        }


        public List<EntryTypeVO> ListExpensesForPerson(EDPaymentTypeVO pPaymentType, bool? pUseInWin, bool? pUseInWeb, UserVO pUser, DateTime pValidFrom, DateTime pValidTo)
        {
            // The cache is keyed by the date range and the user, so a call for a different user
            // rebuilds the list.
            if (_UserFilteredListExpenses == null || _UserFilteredLoadedFrom != pValidFrom || _UserFilteredLoadedTo != pValidTo || !Equals(_UserFilteredLoadedUser, pUser))
                ReloadUserFiltered(pUser, pValidFrom, pValidTo);

            // Without a payment type the cached user-filtered list itself is returned.
            if (pPaymentType == null)
                return _UserFilteredListExpenses;

            List<EntryTypeVO> lstTypes = new List<EntryTypeVO>();
            if (!_paymentTypeExpenses.ContainsKey(pPaymentType.TypeKey))
                return lstTypes;

            foreach (PaymentTypeExpenseVO ptey in _paymentTypeExpenses[pPaymentType.TypeKey])
            {
                if (pUseInWeb.HasValue && ptey.UseInWeb != pUseInWeb.Value)
                    continue;
                if (pUseInWin.HasValue && ptey.UseInWin != pUseInWin.Value)
                    continue;
                // Keeps only mapped types also assigned to the user, matched by Id; for example if
                // the payment type maps types A, B and C and the user has A and C, the result is A
                // then C in mapping order.
                if (_UserFilteredListExpenses.Any(p => p.Id.Equals(ptey.ExpenseType.Id)))
                {
                    lstTypes.Add(ptey.ExpenseType);
                }
            }
            return lstTypes;
        }

        public List<EntryTypeVO> ListIncomesForPerson(UserVO pUser, DateTime pValidFrom, DateTime pValidTo)
        {
            // Shares the range and user stamp with the expense cache, so a rebuild for either list
            // also refreshes the other.
            if (_UserFilteredListIncomes == null || _UserFilteredLoadedFrom != pValidFrom || _UserFilteredLoadedTo != pValidTo || !Equals(_UserFilteredLoadedUser, pUser))
                ReloadUserFiltered(pUser, pValidFrom, pValidTo);

            return _UserFilteredListIncomes;
        }

        private void ReloadUserFiltered(UserVO pUser, DateTime pValidFrom, DateTime pValidTo)
        {
            _UserFilteredListExpenses = new List<EntryTypeVO>();
            _UserFilteredListIncomes = new List<EntryTypeVO>();
            // Saving the range and user here makes later calls with the same dates and user skip the rebuild.
            _UserFilteredLoadedFrom = pValidFrom;
            _UserFilteredLoadedTo = pValidTo;
            _UserFilteredLoadedUser = pUser;

            ExpenseDiaryModuleSetting moduleSetting = new ExpenseDiaryModuleSetting();
            welvolor.dalnetix.Core.Objects.ModuleSettingBO moduleSettingBO = new welvolor.dalnetix.Core.Objects.ModuleSettingBO(moduleSetting);
            // When no stored module setting is found, the types keep whatever Setting they already
            // had.
            if (!moduleSettingBO.FindByKey(moduleSetting.SettingsKey))
                moduleSetting = null;


            List<TypeVO> lstTypes =
                welvolor.dalnetix.Core.Objects.TypeAssignmentBO.GetAssignedTypesByUserAndKey(pUser,
                    TypeVO.TypeGroup.ExpenseIncomeType, pValidFrom, pValidTo);

            foreach (var t in lstTypes)
            {
                if (moduleSetting != null)
                    ((EntryTypeVO)t).Setting = moduleSetting.ExpenseTypeSetting.FirstOrDefault(p => p.ExpenseTypeKey == t.TypeKey);
                // Every assigned type is cast to EntryTypeVO; a type flagged as both expense and
                // income is added only to the expense list here, unlike in reload.
                if (((EntryTypeVO)t).IsExpense)
                {
                    _UserFilteredListExpenses.Add((EntryTypeVO)t);
                }
                else if (((EntryTypeVO)t).IsIncome)
                {
                    _UserFilteredListIncomes.Add((EntryTypeVO)t);
                }
            }

        }

    }
}
