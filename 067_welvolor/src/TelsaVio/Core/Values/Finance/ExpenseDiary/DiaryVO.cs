/*
 * Models one expense diary: its owner, period, lifecycle state, review and money-transfer review
 * stamps, balances, totals, currency and payment numbers. Nested helpers provide a filter object
 * for a monthly expense overview and a comparer that orders diaries by owner and then by period
 * start. The class only stores values; every property reads or writes its backing field, and
 * nothing is derived. Unset dates read as DateTime.MinValue rather than null, and both status
 * enums start at Unknown (0).
 */
using System;
using System.Collections;

namespace TelsaVio.Core.Values.Finance.ExpenseDiary
{
    public class DiaryVO: BaseVO
    {
        private UserVO _owner;
        /// <summary>
        /// DateTime is not nullable here, so a date that was never set reads as DateTime.MinValue.
        /// The same holds for the other date fields and, through default(DateTime), for ReopenedTo
        /// and PostingDate.
        /// </summary>
        private DateTime _dateStarted = DateTime.MinValue;
        private DateTime _dateCompleted = DateTime.MinValue;
        private DateTime _dateReviewed = DateTime.MinValue;
        private PeriodVO _period;
        private DiaryStatus _status;
        /// <summary>
        /// OpeningBalance, ClosingBalance, TotalExpense and TotalIncome are stored as given.
        /// Nothing in this class recomputes one from the others.
        /// </summary>
        private double _openingBalance;
        private double _closingBalance;
        private double _totalExpense;
        private double _totalIncome;
        private String _currency = "";
        private String _paymentNoCash = "";
        private String _paymentNoVisa = "";
        /// <summary>
        /// WhoReviewed and DateReviewed record the diary review. The MoneyTransfer fields below
        /// record a separate review with its own status, date and reviewer.
        /// </summary>
        private UserVO _whoReviewed;
        private DiaryMoneyTransferStatus _moneyTransferStatus;
        private DateTime _moneyTransferDateReviewed = DateTime.MinValue;
        private UserVO _moneyTransferWhoReviewed;

        /// <summary>
        /// Returns the same constant for every diary, regardless of its state.
        /// </summary>
        public override String SyncName
        {
            get
            {
                return "ExpenseDiary";
            }
        }

        #region Helper classes
        /// <summary>
        /// Each constructor fills only one way of choosing the time span. The period form leaves
        /// PeriodYear at 0, and the year form leaves Period null, so a reader must check which one
        /// was set.
        /// </summary>
        public class RepMonthExpenseOverviewFLTR
        {
            public UserVO Owner;
            public PeriodVO Period;
            public int PeriodYear;

            public RepMonthExpenseOverviewFLTR(UserVO pOwner, PeriodVO pPeriod)
            {
                Owner = pOwner;
                Period = pPeriod;
            }

            public RepMonthExpenseOverviewFLTR(UserVO pOwner, int pPeriodYear)
            {
                Owner = pOwner;
                PeriodYear = pPeriodYear;
            }
        }

        /// <summary>
        /// A non-generic comparer for object collections such as ArrayList. A casted element that
        /// is not a DiaryVO throws InvalidCastException, and a null Owner throws
        /// NullReferenceException.
        /// </summary>
        public class DiarySortComparer : IComparer
        {
            public int Compare(object o1, object o2)
            {
                DiaryVO dv1 = (DiaryVO) o1;
                DiaryVO dv2 = (DiaryVO) o2;

                // Owner Id decides first. Only diaries of the same owner go on to the period
                // comparison.
                int result = dv1.Owner.Id.CompareTo(dv2.Owner.Id);
                if (result == 0)
                {
                    PeriodVO p1 = dv1.Period;
                    PeriodVO p2 = dv2.Period;
                    // Null periods sort before set ones. For the same owner, a null p1 and a set
                    // p2 give -1, so the diary without a period comes first. Two null periods
                    // compare equal.
                    if(p1 != null && p2 != null)
                        return p1.DateStart.CompareTo(p2.DateStart);
                    if (p1 == null && p2 == null)
                        return 0;
                    if (p1 == null)
                        return -1;
                    return 1;
                }
                else
                    return result;
            }
        }
        #endregion
        #region Constructors and Initialization
        public DiaryVO()
        {
        }

        public DiaryVO(Guid pId)
        {
            Id = pId;
        }

        #endregion
        #region Status classes, enums, etc...

        /// <summary>
        /// Byte-backed, so the numeric values are what gets stored and compared. Completed takes 2
        /// from Open, and 3 has no member. CLOSED_NO_SUCCESSOR, RESERVED, NEW and DIRTY take 10 to
        /// 13 in order, so inserting a member before them shifts their values.
        /// </summary>
        public enum DiaryStatus : byte
        {
            Unknown = 0,
            Open = 1,
            Completed,
            Reviewed = 4,
            Closed = 5,
            OpenedRevision = 6,
            Rewrite = 7,
            Submitted = 8,
            Upload = 9,
            CLOSED_NO_SUCCESSOR,
            RESERVED,
            NEW,
            DIRTY
        }
        /// <summary>
        /// Kept apart from Status and paired with the MoneyTransferDateReviewed and
        /// MoneyTransferWhoReviewed fields. A new diary starts at Unknown.
        /// </summary>
        public enum DiaryMoneyTransferStatus : byte
        {
            Unknown = 0,
            Reviewed = 1,
        }

        #endregion
        #region Properties
        public UserVO Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        public UserVO WhoReviewed
        {
            get
            {
                return _whoReviewed;
            }
            set
            {
                _whoReviewed = value;
            }
        }

        public PeriodVO Period
        {
            get
            {
                return _period;
            }
            set
            {
                _period = value;
            }
        }

        public DateTime DateStarted
        {
            get
            {
                return _dateStarted;
            }
            set
            {
                _dateStarted = value;
            }
        }
        public DateTime DateCompleted
        {
            get
            {
                return _dateCompleted;
            }
            set
            {
                _dateCompleted = value;
            }
        }
        public DateTime DateReviewed
        {
            get
            {
                return _dateReviewed;
            }
            set
            {
                _dateReviewed = value;
            }
        }

        public double OpeningBalance
        {
            get
            {
                return _openingBalance;
            }
            set
            {
                _openingBalance = value;
            }
        }

        public double ClosingBalance
        {
            get
            {
                return _closingBalance;
            }
            set
            {
                _closingBalance = value;
            }
        }

        public double TotalExpense
        {
            get
            {
                return _totalExpense;
            }
            set
            {
                _totalExpense = value;
            }
        }

        public double TotalIncome
        {
            get
            {
                return _totalIncome;
            }
            set
            {
                _totalIncome = value;
            }
        }

        public DiaryStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        public String Currency
        {
            get
            {
                return _currency;
            }
            set
            {
                _currency = value;
            }
        }
        
        public string PaymentNoCash
        {
            get
            {
                return _paymentNoCash;
            }
            set
            {
                _paymentNoCash = value;
            }
        }
        
        public string PaymentNoVisa
        {
            get
            {
                return _paymentNoVisa;
            }
            set
            {
                _paymentNoVisa = value;
            }
        }

        public DiaryMoneyTransferStatus MoneyTransferStatus
        {
            get
            {
                return _moneyTransferStatus;
            }
            set
            {
                _moneyTransferStatus = value;
            }
        }

        public DateTime MoneyTransferDateReviewed
        {
            get
            {
                return _moneyTransferDateReviewed;
            }
            set
            {
                _moneyTransferDateReviewed = value;
            }
        }

        public UserVO MoneyTransferWhoReviewed
        {
            get
            {
                return _moneyTransferWhoReviewed;
            }
            set
            {
                _moneyTransferWhoReviewed = value;
            }
        }

        /// <summary>
        /// An auto-property without an initializer, so it defaults to DateTime.MinValue like the
        /// fields with backing variables.
        /// </summary>
        public DateTime ReopenedTo { get; set; }

        public DateTime PostingDate { get; set; }
        #endregion
    }
}
