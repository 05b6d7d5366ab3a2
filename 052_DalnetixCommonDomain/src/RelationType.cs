/*
 * Relation type entity with a key, name and sort order, which belongs to one RelationTypeGroup.
 */
using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;


namespace Dalnetix.Common.Domain
{

	/// <summary>
	///   RelationType ...
	///   RelationType inherited from the 'BaseObject' type.
	/// </summary>
	[Serializable]
	public class RelationType : BaseObject
	{
		#region Constructors

		public RelationType()
		{
			BeTypeNumber = 20;
		}

		#endregion

		#region Properties

		public virtual string Key { get; set; }

		public virtual string Name { get; set; }

		public virtual int Sorder { get; set; }

		/// <summary>
		/// RelationTypeGroup also keeps a RelationTypes list, and nothing here keeps the two sides
		/// in sync.
		/// </summary>
		public virtual RelationTypeGroup RelationTypeGroup { get; set; }

		#endregion
	}
}
