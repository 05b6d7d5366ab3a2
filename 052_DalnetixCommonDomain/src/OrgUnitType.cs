/*
 * Domain entity for an org unit type: a key, a display name, a sort order and the org units linked
 * to it. All members are virtual, so derived types can override them.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;
using Dalnetix.ActivityCR.Service.Contract;


namespace Dalnetix.Common.Domain
{

	/// <summary>
	///   OrgUnitType is
	///   OrgUnitType inherited from the 'BusinessEntity' type.
	/// </summary>
	[Serializable]
	public class OrgUnitType : BusinessEntity
	{
		#region Constructors

		public OrgUnitType()
		{
			// OrgUnits starts as an empty list, so code can add to a new instance without checking
			// for null.
			OrgUnits = new List<OrgUnit>();
			BeTypeNumber = 101;
		}

		#endregion

		#region Properties

		public virtual string Key { get; set; }

		public virtual string Name { get; set; }

		public virtual int Sorder { get; set; }

		public virtual IList<OrgUnit> OrgUnits { get; set; }

		#endregion
	}
}
