/*
 * Defines the diary entry type, which always reports the ExpenseDiaryEntries group and carries its
 * expense detail objects and a per-type setting. Whether a type counts as expense or income
 * depends only on the prefix of the inherited TypeKey. Two plain settings records sit beside it
 * and hold values without logic.
 */
using System;
using System.Collections.Generic;

namespace TelsaVio.Core.Values.Finance.ExpenseDiary
{
    public class EntryTypeVO: TypeVO
    {
        /// <summary>
        /// Starts as an empty detail object rather than null, so ExpenseTypeDetail is non-null
        /// until null is assigned.
        /// </summary>
        private ExpenseTypeDetailVO _expDetVO = new ExpenseTypeDetailVO();
        private List<ExpenseTypeDetailVO> _ExpenseTypeDetailList = new List<ExpenseTypeDetailVO>();

        #region Constructors and Initialization
		public EntryTypeVO()
        {
        }

        public EntryTypeVO(Guid pId)
            :base()
		{
            Id = pId;
        }
		#endregion

        public override TypeGroup Group
        {
            get
            {
                return TypeGroup.ExpenseDiaryEntries;
            }
        }

        public ExpenseTypeDetailVO ExpenseTypeDetail
        {
            get
            {
                return _expDetVO;
            }
            set
            {
                _expDetVO = value;
            }
        }

        /// <summary>
        /// The prefix check is case-sensitive. "EXP_FUEL" gives IsExpense true and IsIncome false,
        /// while "exp_fuel" gives false for both. A key with neither prefix is neither expense nor
        /// income, and a null TypeKey throws NullReferenceException.
        /// </summary>
        public bool IsExpense
        {
            get
            {
                return TypeKey.StartsWith("EXP_");
            }
        }

        public bool IsIncome
        {
            get
            {
                return TypeKey.StartsWith("INC_");
            }
        }

        public List<ExpenseTypeDetailVO> ExpenseTypeDetailList
        {
            get
            {
                return _ExpenseTypeDetailList;
            }
            set
            {
                _ExpenseTypeDetailList = value;
            }
        }

        public ExpenseTypeSetting Setting { get; set; }
    }

    public class ExpenseTypeSetting
    {
        public String ExpenseTypeKey { get; set; }
        public bool AllowMultipleCC { get; set; }
        public bool AllowMultipleBR { get; set; }
        public bool AllowBothCCAndBR { get; set; }
        public bool DenyVisa { get; set; }
    }

    public class CopyValuesFromTrackingDiarySetting
    {
        public String TrackingDiaryValueKey { get; set; }
        public String PositiveValueTypeKey { get; set; }
        public String NegativeValueTypeKey { get; set; }
        public String EntryDescription { get; set; }
        /// <summary>
        /// Nullable, so no decimal places can be stated separately from a value of 0.
        /// </summary>
        public int? DecimalPlaces { get; set; }
        public Guid? PeriodId { get; set; }
    }
}
