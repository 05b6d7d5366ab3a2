using System;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// One sales figure as imported from a distributor: institution (Vdl), product (Sukl), locality
	/// (Lok) and distributor are raw numbers, not references.
	/// </summary>
	[Serializable]
	public class SalesData
	{
		public virtual long Id { get; set; }
		public virtual int Vdl { get; set; }
		public virtual int Sukl { get; set; }
		public virtual int Lok { get; set; }
		public virtual int Count { get; set; }
		public virtual int Distrib { get; set; }
		public virtual decimal Volume { get; set; }
		public virtual DateTime Date { get; set; }
		public virtual decimal? Discount { get; set; }
		public virtual string ProcessInfo { get; set; }
		public virtual decimal? DistributorVolume { get; set; }
		public virtual string Info1 { get; set; }
		public virtual string Info2 { get; set; }
		public virtual string Info3 { get; set; }
		public virtual string Info4 { get; set; }
		public virtual string Info5 { get; set; }
		public virtual string Info6 { get; set; }
		public virtual string Info7 { get; set; }
		public virtual string Info8 { get; set; }
		public virtual string Info9 { get; set; }
		public virtual string PersonRc { get; set; }
		public virtual string Ico { get; set; }
	}
}
