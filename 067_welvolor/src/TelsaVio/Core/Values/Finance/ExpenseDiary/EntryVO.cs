/*
 * Models a single expense diary entry: its diary, date, number, type, amounts and VAT, invoice and
 * supplier data, cost centers, targets, review and approval stamps, and payment data. Four nested
 * comparers give separate orderings: by number, by date then number, income before expense, and by
 * supplier, date and invoice. Two display helpers return an empty string instead of failing when
 * the linked owner or due date is missing. IsTargetOnList searches the targets by the Id of their
 * referenced objects. The remaining members only store values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EDPaymentTypeVO = welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDPaymentTypeVO;
using PaymentDueDateVO = welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.PaymentDueDateVO;
using EDFieldVO = welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDFieldVO;
using EntryCostCenterVO = welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO;

namespace TelsaVio.Core.Values.Finance.ExpenseDiary
{
    public class EntryVO : BaseVO
    {
        private DiaryVO _diary;
        private DateTime _date = DateTime.MinValue;

        #region Helper Classes
        /// <summary>
        /// Sorts ascending by No. OrderByFunc supplies the same key for LINQ OrderBy, so both
        /// routes produce the same order.
        /// </summary>
        public class EntrySortComparer : IComparer<EntryVO>
        {
            public int Compare(EntryVO o1, EntryVO o2)
            {
                return o1.No.CompareTo(o2.No);

            }

            public static readonly Func<EntryVO, int> OrderByFunc = delegate(EntryVO entry)
            {
                return entry.No;
            };
        }

        /// <summary>
        /// Non-generic, so it casts each argument and throws InvalidCastException for anything that
        /// is not an EntryVO.
        /// </summary>
        public class EntryDateSortComparer : IComparer
        {
            public int Compare(object o1, object o2)
            {
                EntryVO ev1 = (EntryVO)o1;
                EntryVO ev2 = (EntryVO)o2;

                int result = ev1.Date.CompareTo(ev2.Date);
                // When dates are equal, No decides. Two entries on the same day numbered 3 and 1
                // compare as positive, so entry 1 comes first. Otherwise the date comparison
                // computed above is returned.
                if (ev1.Date.Equals(ev2.Date))
                {
                    return ev1.No.CompareTo(ev2.No);
                }
                else
                    return result;
            }
        }

        /// <summary>
        /// Places income entries before expense entries. Both arguments need a non-null Type.
        /// </summary>
        public class EntryTypeNoSortComparer : IComparer<EntryVO>
        {
            public int Compare(EntryVO o1, EntryVO o2)
            {
                // Expense against income returns 1, which moves the expense later: an expense
                // numbered 1 still follows an income numbered 5. Every other pairing, including
                // types with neither prefix, is ordered by No.
                if (o1.Type.IsExpense && o2.Type.IsIncome)
                    return 1;
                if (o2.Type.IsExpense && o1.Type.IsIncome)
                    return -1;
                return o1.No.CompareTo(o2.No);
            }
        }

        /// <summary>
        /// Orders by SupplierNo, then Date, then InvoiceNo. The strings use culture-sensitive
        /// String.CompareTo, and a null SupplierNo on the first argument throws
        /// NullReferenceException.
        /// </summary>
        public class EntryNipDateInvSortComparer : IComparer<EntryVO>
        {
            public int Compare(EntryVO o1, EntryVO o2)
            {
                if (o1.SupplierNo.Equals(o2.SupplierNo))
                {
                    if (o1.Date.Equals(o2.Date))
                        return o1.InvoiceNo.CompareTo(o2.InvoiceNo);
                    else
                        return o1.Date.CompareTo(o2.Date);
                }
                else
                    return o1.SupplierNo.CompareTo(o2.SupplierNo);
            }
        }
        #endregion

        /// <summary>
        /// A constant sync name, returned for every entry.
        /// </summary>
        public override String SyncName
        {
            get
            {
                return "EDEntry";
            }
        }

        private EntryStatus _status;
        private CostCenterVO _costCenter;
        private ProductVO _product;
        private ProductBrandVO _brand;
        private EntryTypeVO _type;
        /// <summary>
        /// Created empty so Targets and IsTargetOnList work on a new entry without a null check.
        /// </summary>
        private List<EntryTargetVO> _targets = new List<EntryTargetVO>();

        /// <summary>
        /// A new entry is numbered 1 unless set, the same default EntryTargetVO uses.
        /// </summary>
        private int _no = 1;
        private double _amount;
        private double _amountNet;
        private double _amountGross;
        private double _amountVAT;
        private bool _useGrossAmount;
        private String _currency = "";
        private String _descr = "";
        private String _reviewNote = "";
        /// <summary>
        /// Starts as Double.NaN rather than 0, so an unset VAT differs from a 0 rate. NaN never
        /// equals itself, so test for it with double.IsNaN, not ==.
        /// </summary>
        private double _vat = Double.NaN;
        private String _invoiceNo = "";
        private DateTime _invoiceDate = DateTime.MinValue;
        private String _supplierNo = "";
        private UserVO _reviewer;
        private DateTime _reviewDate = DateTime.MinValue;
        private String _sapAccount = "";
        private EntryApproved _approved;
        private UserVO _approvedBy;
        private DateTime _approveDate = DateTime.MinValue;
        private bool _paidVisa;
        private EDPaymentTypeVO _paymentType;
        private PaymentDueDateVO _paymentDueDate;

        #region Constructors and Initialization

        public EntryVO()
        {
        }

        public EntryVO(Guid pId)
        {
            Id = pId;
        }
        #endregion
        
        #region Properties
        public DiaryVO Diary
        {
            get
            {
                return _diary;
            }
            set
            {
                _diary = value;
            }
        }

        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
            }
        }

        public EntryStatus Status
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

        public CostCenterVO CostCenter
        {
            get
            {
                return _costCenter;
            }
            set
            {
                _costCenter = value;
            }
        }

        /// <summary>
        /// Initialized to an empty list, while the single CostCenter starts as null.
        /// </summary>
        public List<EntryCostCenterVO> CostCentersList { get; set; } = new List<EntryCostCenterVO>();

        public ProductVO Product
        {
            get
            {
                return _product;
            }
            set
            {
                _product = value;
            }
        }

        public ProductBrandVO Brand
        {
            get
            {
                return _brand;
            }
            set
            {
                _brand = value;
            }
        }

        public EntryTypeVO Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public List<EntryTargetVO> Targets
        {
            get
            {
                return _targets;
            }
            set
            {
                _targets = value;
            }
        }

        public int No
        {
            get
            {
                return _no;
            }
            set
            {
                _no = value;
            }
        }

        /// <summary>
        /// Amount, AmountNet, AmountGross and AmountVAT are independent fields. None is computed
        /// from the others or from VAT here, and UseGrossAmount only stores a flag.
        /// </summary>
        public double Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                _amount = value;
            }
        }

        public double AmountNet
        {
            get
            {
                return _amountNet;
            }
            set
            {
                _amountNet = value;
            }
        }

        public double AmountGross
        {
            get
            {
                return _amountGross;
            }
            set
            {
                _amountGross = value;
            }
        }

        public double AmountVAT
        {
            get
            {
                return _amountVAT;
            }
            set
            {
                _amountVAT = value;
            }
        }

        public bool UseGrossAmount
        {
            get
            {
                return _useGrossAmount;
            }
            set
            {
                _useGrossAmount = value;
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

        public string Description
        {
            get
            {
                return _descr;
            }
            set
            {
                _descr = value;
            }
        }

        public string ReviewNote
        {
            get
            {
                return _reviewNote;
            }
            set
            {
                _reviewNote = value;
            }
        }

        public double VAT
        {
            get
            {
                return _vat;
            }
            set
            {
                _vat = value;
            }
        }

        public string InvoiceNo
        {
            get
            {
                return _invoiceNo;
            }
            set
            {
                _invoiceNo = value;
            }
        }

        public DateTime InvoiceDate
        {
            get
            {
                return _invoiceDate;
            }
            set
            {
                _invoiceDate = value;
            }
        }

        public String SupplierNo
        {
            get
            {
                return _supplierNo;
            }
            set
            {
                _supplierNo = value;
            }
        }

        public UserVO Reviewer
        {
            get
            {
                return _reviewer;
            }
            set
            {
                _reviewer = value;
            }
        }

        public DateTime ReviewDate
        {
            get
            {
                return _reviewDate;
            }
            set
            {
                _reviewDate = value;
            }
        }

        public string SapAccount
        {
            get
            {
                return _sapAccount;
            }
            set
            {
                _sapAccount = value;
            }
        }

        public EntryApproved Approved
        {
            get
            {
                return _approved;
            }
            set
            {
                _approved = value;
            }
        }

        public UserVO ApprovedBy
        {
            get
            {
                return _approvedBy;
            }
            set
            {
                _approvedBy = value;
            }
        }

        public DateTime ApproveDate
        {
            get
            {
                return _approveDate;
            }
            set
            {
                _approveDate = value;
            }
        }

        public bool PaidVisa
        {
            get
            {
                return _paidVisa;
            }
            set
            {
                _paidVisa = value;
            }
        }

        public EDPaymentTypeVO PaymentType
        {
            get
            {
                return _paymentType;
            }
            set
            {
                _paymentType = value;
            }
        }

        public PaymentDueDateVO PaymentDueDate
        {
            get
            {
                return _paymentDueDate;
            }
            set
            {
                _paymentDueDate = value;
            }
        }

        /// <summary>
        /// Returns an empty string when the entry has no diary or the diary has no owner. Otherwise
        /// it returns the owner's DisplayName.
        /// </summary>
        public String DiaryOwnerDisplayName
        {
            get
            {
                if (_diary != null && _diary.Owner != null)
                {
                    return _diary.Owner.DisplayName;
                }
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns an empty string when no due date is linked; otherwise it returns the due date's
        /// Name.
        /// </summary>
        public String PaymentDueDateDisplayName
        {
            get
            {
                if (_paymentDueDate != null)
                {
                    return _paymentDueDate.Name;
                }
                else
                    return string.Empty;
            }
        }
        #endregion
        public EDFieldVO EdField_PL_ActType { get; set; }
        public GeoUnitVO GeoUnit { get; set; }
        public EntryDescriptionVO EntryDescription { get; set; }
        public String Supplier { get; set; }
        public String ZIPCode { get; set; }
        public int AttachmentCount { get; set; }

        /// <summary>
        /// Returns the enum member name; for example, Status 7 gives "AX_Processed". A byte value
        /// with no member, such as 30, comes back as "30".
        /// </summary>
        public String StatusText
        {
            get { return Status.ToString(); }
        }

        #region Helper Methods
        
        /// <summary>
        /// A linear scan over Targets that compares each referenced object's Id. An empty list
        /// returns false, and a target whose ReferencedObject is null throws
        /// NullReferenceException.
        /// </summary>
        public bool IsTargetOnList(Guid pTargetRefObjId)
        {
            foreach (EntryTargetVO target in _targets)
            {
                if (target.ReferencedObject.Id.Equals(pTargetRefObjId))
                    return true;
            }
            return false;
        }
        #endregion

        #region Status classes, enums, etc...

        /// <summary>
        /// Byte-backed with implicit values up to Hold: Ok 1, Modified 2, Moved 3, Deleted 4, Added
        /// 5, Hold 6. The explicit numbers from 7 on keep the later members fixed, but inserting a
        /// member before Hold shifts the implicit ones.
        /// </summary>
        public enum EntryStatus: byte
        {
            Unknown = 0,
            Ok,
            Modified,
            Moved,
            Deleted,
            Added,
            Hold,
            AX_Processed = 7,
            Archived = 8,
            ExportedToSAP = 9,
            ProcesedInAX = 10,
            Rejected = 11,
            Reviewed = 12,
            Unprocessed = 13,
            Approved = 14,
            Returned = 15,
            Closed = 16,
            Submitted = 17,
            WaitingReview = 18,
            NeedMoreInfo = 19,
            NotYetPayed = 20,
            SavedToDocs = 21
        }

        /// <summary>
        /// Yes is 1 and No is 2 implicitly. A new entry holds Unknown (0) until an approval value
        /// is assigned.
        /// </summary>
        public enum EntryApproved: byte
        {
            Unknown = 0,
            Yes,
            No
        }
        #endregion

    }
}
