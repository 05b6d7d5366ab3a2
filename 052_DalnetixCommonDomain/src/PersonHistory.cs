using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;


namespace Dalnetix.Common.Domain
{

	/// <summary>
	///   PersonHistory is a table for eriditp entities which represents a person.
	///   Entity identifies by column - ENTKEY.
	///   PersonHistory inherited from the 'BaseObject' type.
	/// </summary>
	[Serializable]
	public class PersonHistory : BaseObject
	{
		#region Constructors

		/// <summary>
		/// Type number 1010 marks history rows, which keep a subset of Person's name fields.
		/// </summary>
		public PersonHistory()
		{
			BeTypeNumber = 1010;
		}

		#endregion

		#region Properties

		public virtual string FirstName { get; set; }

		public virtual string LastName { get; set; }

		public virtual string Title1 { get; set; }

		public virtual string PrintName { get; set; }

		public virtual string SortName { get; set; }

		#endregion
	}
}
