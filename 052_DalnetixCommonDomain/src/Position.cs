/*
 * Position entity with a key, display name, sort order and the workplaces linked to it.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;
using Dalnetix.ActivityCR.Service.Contract;


namespace Dalnetix.Common.Domain
{

	/// <summary>
	///   Position is
	///   Position inherited from the 'BusinessEntity' type.
	/// </summary>
	[Serializable]
	public class Position : BusinessEntity
	{
		#region Constructors

		public Position()
		{
			// Workplaces starts empty, so a new position can collect workplaces without a null
			// check.
			Workplaces = new List<Workplace>();
		}

		#endregion

		#region Properties

		public virtual string Key { get; set; }

		public virtual string Name { get; set; }

		public virtual int Sorder { get; set; }

		public virtual IList<Workplace> Workplaces { get; set; }

		#endregion
	}
}
