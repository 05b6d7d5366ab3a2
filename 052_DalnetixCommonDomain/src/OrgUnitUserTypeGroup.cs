using System;
using Dalnetix.Core.Domain;


namespace Dalnetix.Common.Domain
{

	/// <summary>
	///   OrgUnitUserTypeGroup is a table for eriditp entities specify relationship between OrgUnit, Group and Type
	///   OrgUnitUserTypeGroup inherited from the 'BaseObject' type.
	/// </summary>
	[Serializable]
	public class OrgUnitUserTypeGroup : BaseObject
	{
		#region Constructors

		/// <summary>
		/// Type number 95 is set here; the three references below are left null until assigned.
		/// </summary>
		public OrgUnitUserTypeGroup()
		{
			BeTypeNumber = 95;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Each row ties one OrgUnit, one Group and one DramerexType together, so a triple with any part
		/// missing is still constructible.
		/// </summary>
		public virtual OrgUnit OrgUnit { get; set; }
		public virtual Group Group { get; set; }
		public virtual DramerexType Type { get; set; }

		#endregion
	}
}
