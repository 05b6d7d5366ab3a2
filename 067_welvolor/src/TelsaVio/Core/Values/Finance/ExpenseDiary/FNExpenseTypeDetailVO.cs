/*
 * Defines two data holders for expense settings. MaxAmountOnExpenseGroup pairs a budget, a date
 * range and a calculation flag with a list of expense type keys. ExpenseTypeDetailVO carries an
 * expense type's account text, an optional default VAT, descriptions and payment type assignments.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Core.Values.Finance.ExpenseDiary
{
    public class MaxAmountOnExpenseGroup {
        /// <summary>
        /// The constructor does not set this list, so ExpenseTypeKeys is null until it is assigned.
        /// </summary>
        public List<string> ExpenseTypeKeys { get; set;}
        public double Budget{ get; set; }
        public bool CalculateWH { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }

        public MaxAmountOnExpenseGroup() { }
    }

	public class ExpenseTypeDetailVO : BaseVO
	{
		private string _sapAccount = "";
		/// <summary>
		/// Null means no default VAT is set, which is different from a rate of zero.
		/// </summary>
		private double? _defaultVAT = null;
		/// <summary>
		/// Both lists start empty so callers can add to them at once, but the setters accept any
		/// list, including null.
		/// </summary>
		private List<EntryDescriptionVO> _Descriptions = new List<EntryDescriptionVO>();
		private List<PaymentTypeExpenseVO> _PaymentTypeAssignments = new List<PaymentTypeExpenseVO>();
        
        public ExpenseTypeDetailVO() { }
		public ExpenseTypeDetailVO(System.Guid pId) {
			this.Id = pId;
		}

		public string SapAccount
		{
			get { return _sapAccount; }
			set { _sapAccount = value; }
		}

		public double? DefaultVAT
		{
			get { return _defaultVAT; }
			set { _defaultVAT = value; }
		}

        public List<EntryDescriptionVO> Descriptions
        {
            get { return _Descriptions; }
            set { _Descriptions = value; }
        }

        public List<PaymentTypeExpenseVO> PaymentTypeAssignments
        {
            get { return _PaymentTypeAssignments; }
            set { _PaymentTypeAssignments = value; }
        }
        
        public EntryDescriptionVO Description { get; set; }
        public EntryTypeVO EntryType { get; set; }
	}
}
