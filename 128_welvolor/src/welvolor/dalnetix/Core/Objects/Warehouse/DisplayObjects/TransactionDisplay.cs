/*
 * Wraps a warehouse transaction for grid display. It turns the operation and status into localized
 * text and renders the source and destination as readable labels. Every property reads from the
 * wrapped transaction, except the two receipt-confirmation flags, which also write back into it.
 */
using System;
using System.Threading;
using Seltevan.Common.Utils;
using dalnetix.Core.Values.Warehouse;
using welvolor.Common.Utils;

namespace welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects
{
	public class TransactionDisplay
	{
		private readonly WarehouseTransactionVO _transaction;

		public WarehouseTransactionVO Transaction
		{
			get { return _transaction; }
		}

		public TransactionDisplay(WarehouseTransactionVO transaction)
		{
			if (transaction == null)
				throw new ArgumentNullException("transaction");

			_transaction = transaction;
		}

		[DisplayNameLoc("whgrdOperation")]
		public string Operation
		{
			// The lookup key is "WhOperation_" plus the operation name, and the raw name is passed
			// as the second argument. Status below follows the same pattern with "WhTranStatus_".
			get { return SharedStringsHelper.Text("WhOperation_" + _transaction.Operation.Name, _transaction.Operation.Name); }
		}

		public string Status
		{
			get { return SharedStringsHelper.Text("WhTranStatus_" + _transaction.Status.ToString(), _transaction.Status.ToString()); }
		}

		[DisplayNameLoc("whgrdCreateDate")]
		public DateTime CreateDate
		{
			get { return _transaction.CreateDate; }
		}

		[DisplayNameLoc("whgrdSource")]
		public string Source
		{
			// Formats as "type - owner". A warehouse of type "Main" owned by "user1" shows "Main -
			// user1".
			get { return string.Format("{0} - {1}", _transaction.SourceWarehouse.Type.TypeName, _transaction.SourceWarehouse.Owner.UserName); }
		}

		[DisplayNameLoc("whgrdDestination")]
		public string Destination
		{
			get
			{
				// Destinations are checked in a fixed order: person, institution, warehouse, then
				// target activity. The first one present wins, so a transaction with both a person
				// and a warehouse shows the person. If none is present, the result is an empty
				// string.
				if (_transaction.DestPerson != null)
					return _transaction.DestPerson.PrintName;

				if (_transaction.DestInstitution != null)
					return _transaction.DestInstitution.PrintName;

				if (_transaction.DestWarehouse != null)
					return string.Format("{0} - {1}",
						_transaction.DestWarehouse.Type.TypeName,
						_transaction.DestWarehouse.Owner.UserName
					);

			// Shows the activity start as a short date in parentheses, followed by the activity
			// type name in the current UI culture's two-letter language.
			if (_transaction.Target.Activity != null)
				return string.Format("({0:d}) {1}",
					_transaction.Target.Activity.DateFrom,
					_transaction.Target.Activity.Type.DisplayName(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
				);

				return string.Empty;
			}
		}

		public Guid TransactionId
		{
			get { return _transaction.Id; }
		}

		[DisplayNameLoc("whTrnNo")]
		public string TrnNo
		{
			get { return _transaction.TrnNo; }
		}

		[DisplayNameLoc("txtTransferDate")]
		public DateTime? TransferDate
		{
			get { return _transaction.TransferDate; }
		}

		[DisplayNameLoc("colDescription")]
		public string Description
		{
			get { return _transaction.Description; }
		}

		[DisplayNameLoc("whtran_ReceiptConfirmed1")]
		public bool ReceiptConfirmed1
		{
			get { return _transaction.ReceiptConfirmed1; }
			// Writes straight into the wrapped transaction, so the edit is kept when the
			// transaction is saved or passed on.
			set { _transaction.ReceiptConfirmed1 = value; }
		}

		[DisplayNameLoc("whtran_ReceiptConfirmed2")]
		public bool ReceiptConfirmed2
		{
			get { return _transaction.ReceiptConfirmed2; }
			set { _transaction.ReceiptConfirmed2 = value; }
		}
	}
}
