/*
 * Value Object for warehouse transaction descriptions.
 * Warehouse transaction is operation between Institution and Warehouse
 */

using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using System.ComponentModel;
using Newtonsoft.Json;

namespace dalnetix.Core.Values.Warehouse
{
	/// <summary>
	/// Maps TransactionStatus to the three-letter codes and back.
	/// </summary>
	public static class TransactionStatusMapper
	{
		public static string ToString(TransactionStatus val)
		{
			switch (val)
			{
				case TransactionStatus.New: return "NEW";
				case TransactionStatus.WaitingForConfirmation: return "WFC";
				case TransactionStatus.Finished: return "FIN";
				case TransactionStatus.Rejected: return "REJ";
			}
			// Any value outside the four statuses throws.
			throw new ArgumentException();
		}

		/// <summary>
		/// Comparison ignores case; unknown text throws ArgumentException and null throws
		/// NullReferenceException.
		/// </summary>
		public static TransactionStatus ToEnum(string val)
		{
			if (val.Equals("NEW", StringComparison.InvariantCultureIgnoreCase)) return TransactionStatus.New;
			if (val.Equals("WFC", StringComparison.InvariantCultureIgnoreCase)) return TransactionStatus.WaitingForConfirmation;
			if (val.Equals("FIN", StringComparison.InvariantCultureIgnoreCase)) return TransactionStatus.Finished;
			if (val.Equals("REJ", StringComparison.InvariantCultureIgnoreCase)) return TransactionStatus.Rejected;
			throw new ArgumentException();
		}
	}

	public class WarehouseTransactionVO : BaseVO
	{
        public override string SyncName => "WHTransaction";

		#region Fields

		// Date of transaction
		private DateTime _createDate = DateTime.MinValue;

		private TransactionStatus _status;

		#endregion   Fields

		#region Constructors

		public WarehouseTransactionVO() : this(Guid.Empty)
		{
		}


		public WarehouseTransactionVO(Guid pId) : base(pId)
		{
            // Target holds a back reference to this transaction; DestWarehouse, DestPerson and
            // DestInstitution all forward to it.
            this.Target = new WhTransactionTargetVO() { Transaction = this };
			this.Items = new List<WarehouseTransactionItemVO>();
		}

		#endregion   Constructors

		#region Properties

		/// <summary>
		/// Date of transaction.
		/// </summary>
		public DateTime CreateDate    {get => _createDate; set => _createDate = value; }

		// Status of transaction (NEW, WAITING FOR RECEIPT CONFIRMATION, FINISHED, REJECTED)
		public TransactionStatus Status {get => _status; set => _status = value; }

		/// <summary>
		/// Source warehouse
		/// </summary>
		public WarehouseVO SourceWarehouse {get; set;}

        /// <summary>
		/// Destination warehouse
		/// </summary>
        [Obsolete]
        public WarehouseVO DestWarehouse { get => this.Target.Warehouse; set => this.Target.Warehouse = value; }

        /// <summary>
        /// Replacing Target with null makes the forwarding destination properties throw.
        /// </summary>
        public WhTransactionTargetVO Target { get; set; }

		public PersonVO DestPerson { get => this.Target.Person; set => this.Target.Person = value; }

		public InstitutionVO DestInstitution { get => this.Target.Institution; set => this.Target.Institution = value; }

		public WarehouseOperationVO Operation { get; set; }

		/// <summary>
		/// Set when the transaction is part of a multiple transaction.
		/// </summary>
		public Guid? MultipleTransId { get; set; }

		/// <summary>
		/// Number of transaction.
		/// </summary>
		public string TrnNo { get; set; }
		
		/// <summary>
		/// Questionnaire of transaction.
		/// </summary>
		public StdQnrResultVO	QnrResult {get; set;}

		/// <summary>
		/// List of transaction items.
		/// </summary>
		public List<WarehouseTransactionItemVO> Items {get; set;}

        public DocumentVO Document { get; set; }

		public DateTime? TransferDate { get; set; }

        public DateTime StatusDate { get; set; }
        
        public string Description { get; set; }

        /// <summary>
        /// Indicates if the receipt was confirmed by the first confirmation role
        /// </summary>
        public bool ReceiptConfirmed1 { get; set; }
        
        /// <summary>
        /// Indicates if the receipt was confirmed by the second confirmation role
        /// </summary>
        public bool ReceiptConfirmed2 { get; set; }

        /// <summary>
        /// The source as a string, this is now only used for multiple transactions, it needs to be filled in xml with the correct background
        /// warehouse name
        /// </summary>
        public string SourceString { get; set; }

        /// <summary>
        /// The target as a string name of the institution/warehouse/person, this exists so that we save the name on the transaction,
        /// 
        /// This string is only used for multiple transactions now
        /// 
        /// </summary>
        public string TargetString { get; set; }
        
        #endregion  Properties   
	}
}
