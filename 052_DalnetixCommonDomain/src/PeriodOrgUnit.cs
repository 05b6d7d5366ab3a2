using System;
using Dalnetix.Core.Domain;


namespace Dalnetix.Common.Domain
{

	/// <summary>
	///   PeriodOrgUnit is a table for eriditp entities specify relationship N:M between Period and OrgUnit
	///   PeriodOrgUnit inherited from the 'BaseObject' type.
	/// </summary>
	[Serializable]
	public class PeriodOrgUnit : BaseObject
	{
		#region Constructors

		/// <summary>
		/// Type number 3803 marks each Period to OrgUnit link; RelationType describes the kind of
		/// link.
		/// </summary>
		public PeriodOrgUnit()
		{
			BeTypeNumber = 3803;
		}

		#endregion

		#region Properties

		public virtual OrgUnit OrgUnit { get; set; }
		public virtual Period Period { get; set; }
		public virtual DramerexType RelationType { get; set; }

		#endregion
	}
}
