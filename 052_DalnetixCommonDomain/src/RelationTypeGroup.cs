/*
 * Groups relation types under a key, a name and a sort order.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;


namespace Dalnetix.Common.Domain
{

	/// <summary>
	///   RelationTypeGroup ...
	///   RelationTypeGroup inherited from the 'BaseObject' type.
	/// </summary>
	[Serializable]
	public class RelationTypeGroup : BaseObject
	{
		#region Constructors

		public RelationTypeGroup()
		{
			// RelationTypes starts empty. Adding a type to it does not set that type's
			// RelationTypeGroup, so the caller must set both sides.
			RelationTypes = new List<RelationType>();
			BeTypeNumber = 21;
		}

		#endregion

		#region Properties

		public virtual string Key { get; set; }

		public virtual string Name { get; set; }

		public virtual int Sorder { get; set; }

		public virtual IList<RelationType> RelationTypes { get; set; }

		#endregion
	}
}
