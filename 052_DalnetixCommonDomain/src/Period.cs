using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;


namespace Dalnetix.Common.Domain
{

	/// <summary>
	///   Period is a table for eriditp entities specify period including a date range
	///   Period inherited from the 'BaseObject' type.
	/// </summary>
	[Serializable]
	public class Period : BaseObject
	{
		#region Constructors

		/// <summary>
		/// Type number 3800 is set; PeriodOrgUnits is left null, unlike the lists other
		/// constructors create.
		/// </summary>
		public Period()
		{
			BeTypeNumber = 3800;
		}

		#endregion

		#region Properties

		public virtual string Key { get; set; }
		public virtual string Name { get; set; }
		public virtual DramerexType PeriodType { get; set; }
		/// <summary>
		/// DateFrom and DateTo are non-nullable, so an unset period holds DateTime.MinValue for
		/// both.
		/// </summary>
		public virtual DateTime DateFrom { get; set; }
		public virtual DateTime DateTo { get; set; }
		public virtual IList<PeriodOrgUnit> PeriodOrgUnits { get; set; }

		#endregion
	}
}
