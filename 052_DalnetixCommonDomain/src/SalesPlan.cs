using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Planned sales of a product group for an institution, period and geo unit.
	/// </summary>
	[Serializable]
	public class SalesPlan : BaseObject
	{
		public SalesPlan()
		{
			BeTypeNumber = 603;
		}

		public virtual int Amount { get; set; }
		public virtual decimal? Cost { get; set; }
		public virtual string Currency { get; set; }
		public virtual GeoUnit GeoUnit { get; set; }
		public virtual User User { get; set; }
		public virtual ProductGroup ProductGroup { get; set; }
		public virtual Period Period { get; set; }
		public virtual Institution Institution { get; set; }
		public virtual DramerexType Type { get; set; }
	}
}
