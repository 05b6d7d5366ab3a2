/*
 * Limits how many units of each product a transaction may carry, both alone and together with what
 * its target already received between Since and To. Since and To are expressions evaluated against
 * the transaction.
 */
using System;
using System.Linq;
using dalnetix.Core.Objects.Warehouse;
using Spring.Expressions;
using Spring.Validation;

namespace welvolor.dalnetix.Core.Objects.Warehouse
{
	public class WarehouseTransferRangeValidator : BaseSimpleValidator
	{
		public int Maximum { get; set; }
		public IExpression Since { get; set; }
		public IExpression To { get; set; }
		public Guid? FilteredProductTypeId { get; set; }

		protected override bool Validate(object objectToValidate)
		{
			if (objectToValidate == null)
				throw new ArgumentNullException("objectToValidate");

			WarehouseTransactionBO trn = objectToValidate as WarehouseTransactionBO;
			if (trn == null)
				throw new ArgumentOutOfRangeException("objectToValidate", objectToValidate.GetType(), "Expects WarehouseTransactionBO type");

			// A missing bound is replaced by a fixed early date or by DateTime.MaxValue, which
			// leaves that side of the period open.
			var since = Since == null ? new DateTime(1970, 1, 1) : (DateTime)Since.GetValue(objectToValidate);
			var to = To == null ? DateTime.MaxValue : (DateTime)To.GetValue(objectToValidate);

			var counts = trn.ProductCount(FilteredProductTypeId);
			if (counts.Any(c => c.Value > Maximum))
				return false;

			// Example: with Maximum 5, a product counted 3 here and 3 earlier totals 6, so the
			// transaction fails.
			return !counts.Any(c => trn.TargetProductCount(c.Key, since, to) + c.Value > Maximum);
		}
	}
}
