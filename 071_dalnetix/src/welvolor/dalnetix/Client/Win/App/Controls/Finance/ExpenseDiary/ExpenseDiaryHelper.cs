/*
 * Helper extensions for the expense diary. They decide whether an entry type is linked to the
 * tracking diary, whether the current user may edit a diary, and which entry types a non-manager
 * may see. They also build and save the credit-card mirror income for an expense and clear
 * tracking and profile records when an entry is deleted. The mirror flow runs SaveMirrorIncome,
 * then CreateMirrorIncomeEntry, which uses GetMirrorIncomeType and GetAmountForMirrorIncome, then
 * Save. Two private static caches are filled on first use and are never reset by this class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using dalnetix.Core.Values.Tracking;
using dalnetix.Core.Objects.Tracking;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary
{
    public static class ExpenseDiaryHelper
    {
        /// <summary>
        /// Car expense type keys read once from the tracking diary module setting and reused on
        /// every later call.
        /// </summary>
        private static List<string> _carExpenses = null;

        /// <summary>
        /// Result of the MANAGE_ALL_DIARIES role check; null means it has not been asked yet.
        /// </summary>
        private static bool? _isAdministrator = null;

        public static bool IsLinkedToTrackingDiary(this EntryTypeVO type)
        {
            if (_carExpenses == null)
            {
                _carExpenses = AppSession.Instance.GetModuleSetting<TrackingDiaryModuleSetting>().CarExpensesList;
            }
            // True when any configured key equals the type's TypeKey; an empty list gives false.
            return _carExpenses.Any(carExpense => type.TypeKey.Equals(carExpense));
        }

        public static bool IsUserEditable(this DiaryBO diary)
        {
            if (diary == null)
            {
                return false;
            }
            // A user who neither owns the diary nor is an administrator is refused. Otherwise the
            // diary's own IsEditable flag decides.
            if (!AppSession.Instance.DataOwnerUser.Values.IsIdEqual(diary.Values.Owner) && !IsAdministrator())
            {
                return false;
            }
            return diary.IsEditable;
        }


        public static void SaveMirrorIncome(this DiaryBO diary, EntryBO entry)
        {

            // Mirror incomes are handled only when P&L customisation or mirror income creation is
            // switched on.
            if (!AppSession.Instance.SystemInfo.Values.ED_PL_Customisation && !AppSession.Instance.SystemInfo.Values.ED_CREATE_MIRROR_INCOME)
            {
                return;
            }

            EntryVO newIncom = CreateMirrorIncomeEntry(diary, entry.Values);
            // Null means no matching income exists and the expense was not paid by card, so
            // nothing is saved.
            if (newIncom != null)
            {
                EntryBO income = new EntryBO(newIncom);
                Save(diary, income);
            }
        }

        /// <summary>
        /// Create a mirror income entry for the expense. Invoices paid with credit card require an entry to be created for the
        /// income. The amount for the income is calculated based on all the paid invoices for that date.
        /// </summary>
        public static EntryVO CreateMirrorIncomeEntry(this DiaryBO diary, EntryVO pEntryExpense)
        {
            if (pEntryExpense == null)
            {
                return null;
            }
            EntryVO incomeEntry = null;
            bool paidVisa = pEntryExpense.PaidVisa;
            EntryTypeVO mirrorIncomeType = GetMirrorIncomeType();
            // Looks for an income with the same date and the mirror type whose description equals
            // the expense's invoice number, or its description when mirror creation is on. The
            // loop does not stop, so the last match wins.
            foreach (EntryVO income in diary.Icomes)
            {
                if (income.Date == pEntryExpense.Date)
                {
                    if (income.Type.Id.Equals(mirrorIncomeType.Id))
                    {
                        if (income.Description.Equals(pEntryExpense.InvoiceNo) ||
                            (AppSession.Instance.SystemInfo.Values.ED_CREATE_MIRROR_INCOME && pEntryExpense.Description.Equals(income.Description)))
                        {
                            incomeEntry = income;
                        }
                    }
                }
            }
            // A new income is created only for card-paid expenses. An existing income is still
            // returned when the expense is no longer paid by card, so its amount can be
            // recalculated, possibly down to 0.
            if (paidVisa && incomeEntry == null)
            {
                incomeEntry = diary.CreateNewEntry(mirrorIncomeType, null, null, true).Values;
                incomeEntry.Date = pEntryExpense.Date;
                incomeEntry.Description = pEntryExpense.InvoiceNo;
                // With an empty invoice number, the expense description becomes the matching key
                // instead.
                if (AppSession.Instance.SystemInfo.Values.ED_CREATE_MIRROR_INCOME && incomeEntry.Description.Equals(string.Empty))
                {
                    incomeEntry.Description = pEntryExpense.Description;
                }
            }
            if (incomeEntry != null)
            {
                // True when the expense is already in the diary, that is, an edit rather than a
                // new entry.
                bool wasChanged = (diary.getEntryById(pEntryExpense.Id) != null);
                // The expense is added for the duration of the sum so its amount is counted.
                // Example: a 50 entry already in the diary plus this new 30 one, both with invoice
                // INV1, gives 80.
                diary.addEntry(pEntryExpense);
                incomeEntry.Amount = GetAmountForMirrorIncome(diary, incomeEntry);

                if (!wasChanged)
                {
                    // A new expense is taken back out, so the diary is left as it was before the
                    // calculation.
                    diary.removeEntry(pEntryExpense);
                }
            }
            return incomeEntry;
        }

        /// <summary>
        /// Sum expenses paid with visa for the income date and return the amount
        /// </summary>
        private static double GetAmountForMirrorIncome(DiaryBO diary, EntryVO pMirrorEntry)
        {
            double amount = 0;
            foreach (EntryVO entry in diary.Expenses)
            {
                // Only card-paid expenses on the income's date count, matched by invoice number
                // or, with mirror creation on, by description.
                if (entry.PaidVisa && entry.Date == pMirrorEntry.Date)
                {
                    if (entry.InvoiceNo.Equals(pMirrorEntry.Description) ||
                        (AppSession.Instance.SystemInfo.Values.ED_CREATE_MIRROR_INCOME && entry.Description.Equals(pMirrorEntry.Description)))
                    {
                        // GetAmount is given the P&L customisation flag, so the amount summed
                        // follows that setting.
                        amount += new EntryBO(entry).GetAmount(AppSession.Instance.SystemInfo.Values.ED_PL_Customisation);
                    }
                }
            }
            return amount;
        }

        /// <summary>
        /// Get the income type to create for mirror incomes. If SystemInfo.ED_MIRROR_INCOME_TYPE is empty - Credit Cards Payments will be used 
        /// otherwise get the value from the static list.
        /// </summary>
        public static EntryTypeVO GetMirrorIncomeType()
        {
            // A configured type key that is empty or not found in the static list falls back to
            // the credit card payment income type.
            EntryTypeVO mirrorIncomeType = string.IsNullOrEmpty(AppSession.Instance.SystemInfo.Values.ED_MIRROR_INCOME_TYPE)
                ? null
                : ExpenseDiaryEntryTypeSL.Instance.getItemByKey(AppSession.Instance.SystemInfo.Values.ED_MIRROR_INCOME_TYPE);
            if (mirrorIncomeType == null)
            {
                mirrorIncomeType = ExpenseDiaryEntryTypeSL.Instance.CreditCardPaymentIncome;
            }
            return mirrorIncomeType;
        }

        public static bool Save(DiaryBO diary, EntryBO pIncome)
        {
            if (pIncome == null)
            {
                return false;
            }
            // Saves with the current user and the impersonation flag. On failure the user is shown
            // a message and the entry is not added to the diary.
            if (!pIncome.save(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating))
            {
                AppMessageBox.Show(Seltevan.Common.Utils.SharedStringsHelper.Text("errmsgSaveFailed", "Save failed!"));
                return false;
            }
            // The entry is added to the in-memory diary only after a successful save.
            diary.addEntry(pIncome.Values);
            return true;
        }

        public static void DeleteTrackingEntries(this EntryVO entry)
        {
            // Only entry types linked to the tracking diary have tracking links to clean up.
            if (!entry.Type.IsLinkedToTrackingDiary())
            {
                return;
            }
            List<EDEntryTrackingEntryVO> edEntries = EDEntryTrackingEntryBO.FindForEDEntry(entry);
            // A null list returns before the change event is raised; an empty list still raises
            // it.
            if (edEntries == null)
            {
                return;
            }
            foreach (EDEntryTrackingEntryVO edEntry in edEntries)
            {
                double edTrackingEntryValue = TrackingDiaryBO.GetTrackingValuesSum(edEntry.TrackingValue, edEntry.Id);
                // A NaN sum is stored as "0". Invariant culture keeps the decimal separator as a
                // dot whatever the user's locale.
                edEntry.TrackingValue.Value = Double.IsNaN(edTrackingEntryValue) ? "0" : edTrackingEntryValue.ToString(CultureInfo.InvariantCulture);
                TrackingDiaryBO.saveTrackingValueVO(edEntry.TrackingValue, AppSession.Instance.DataOwnerUser.Values);
                // The tracking value is saved with its recalculated total before the link record
                // is deleted.
                EDEntryTrackingEntryBO.delete(edEntry, AppSession.Instance.DataOwnerUser.Values);
            }
            // Raised once after all links are processed, not once per link.
            GlobalEvents.Instance.OnTrackingDiaryChanged(entry, new GlobalEvents.TrackingDiaryChangedEventArgs(null));
            
        }

        public static void DeleteUniversalProfiles(this EntryVO entry)
        {
            UserProfileValueBO.DeleteForEntry(entry.Id, AppSession.Instance.DataOwnerUser.Values);
        }

        public static bool IsAdministrator()
        {
            // Checked once per process; later role changes are not seen until restart.
            if (!_isAdministrator.HasValue)
            {
                _isAdministrator = AppSession.Instance.IsUserInRole(SectionType.ExpenseDiary, ActionType.MANAGE_ALL_DIARIES);
            }
            return _isAdministrator.Value;
        }

        public static bool IsManager()
        {
            // Unlike IsAdministrator, this is read fresh from the data owner on every call.
            return AppSession.Instance.DataOwnerUser.Values.Person.Type.IsAreaManager;
        }

        public static IEnumerable<EntryTypeVO> FilterManagerTypesForUser(this IEnumerable<EntryTypeVO> list)
        {
            if (IsManager())
            {
                return list;
            }
            // Non-managers lose every type whose Id is in the configured manager-only list. The
            // filter is lazy, so the list is read when the result is enumerated.
            return
                list.Where(
                    t => !AppSession.Instance.SystemInfo.Values.ExpenseTypesForManagersIdList.Contains(t.Id));
        }
    }
}
