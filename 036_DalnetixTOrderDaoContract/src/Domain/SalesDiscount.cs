/*
 * Defines a serializable discount rule with optional scopes (product group, institution,
 * distributor, and a DfItem value with a negation flag) and an amount given as a percentage, a
 * price, or paid plus free pieces. Piece and value thresholds, a cumulative flag and a conditional
 * product group with its own thresholds complete the rule, and SalesDiscountTorel rows attach it
 * to order templates.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
	/// <summary>
	/// Zľava na obchodný model.
	/// </summary>
	[Serializable]
	public class SalesDiscount : BaseObject
	{
		#region CTor.

		/// <summary>
		/// Konštruktor.
		/// </summary>
		public SalesDiscount()
				: base()
		{
			this.BeTypeNumber = 620;
		}

		/// <summary>
		/// Konštruktor.
		/// </summary>
		public SalesDiscount(Guid id)
				: this()
		{
			// Chains to the parameterless constructor first, so BeTypeNumber 620 is already set
			// when Id is assigned.
			this.Id = id;
		}

		#endregion CTor.

		#region Properties

		public virtual ProductGroup ProductGroup { get; set; }

		public virtual Institution Institution { get; set; }

		public virtual DfItem DfItem { get; set; }

		public virtual string DfItemValue { get; set; }

		public virtual bool DfItemValueNegative { get; set; }

		/// <summary>
		/// Percentage and Price are nullable, so an amount that was never set reads as null rather
		/// than zero, and code using them has to check HasValue.
		/// </summary>
		public virtual decimal? Percentage { get; set; }

		public virtual decimal? Price { get; set; }

		public virtual Distributor Distributor { get; set; }

		public virtual string Name { get; set; }

		public virtual int? PaidPieces { get; set; }

		public virtual int? FreePieces { get; set; }

		public virtual string DistributorActionCode { get; set; }

		/// <summary>
		/// Set, akú zľavu uplatníme na túto objednávku.
		/// </summary>
		public virtual DramerexType Type { get; set; }

		public virtual int? PiecesLevelFrom { get; set; }

		public virtual decimal? ValueLevelFrom { get; set; }

		public virtual bool IsCumulative { get; set; }

		public virtual int? ConditionalProductGroup_PiecesLevelFrom { get; set; }

		public virtual decimal? ConditionalProductGroup_ValueLevelFrom { get; set; }

		public virtual ProductGroup ConditionalProductGroup { get; set; }

		#endregion Properties
	}
}
