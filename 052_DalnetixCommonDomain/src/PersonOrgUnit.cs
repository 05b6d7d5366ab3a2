using System;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
	#region Class: PersonOrgUnit

	/// <summary>
	///   PersonOrgUnit is table for eriditp entities specify relation between person and org.unit;
	///   PersonOrgUnit inherited from the 'BeOrgUnit' type.
	/// </summary>
	[Serializable]
	public class PersonOrgUnit : BeOrgUnit
	{
		#region Constructors

		/// <summary>
		/// Adds only Person; all other data comes from BeOrgUnit.
		/// </summary>
		public PersonOrgUnit()
		{
		    
		}

		#endregion

		#region Methods

		#endregion

		#region Properties

		public virtual Person Person { get; set; }

		#endregion
	}
	#endregion
}
