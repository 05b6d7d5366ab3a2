using System;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Zeměpisné jednotky
	/// </summary>
	[Serializable]
	public class GeoUnitTree : BusinessEntity
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public GeoUnitTree() { BeTypeNumber = 112; }

		/// <summary>
		/// Parent
		/// </summary>
        public virtual GeoUnit Parent { get; set; }

		/// <summary>
		/// Child
		/// </summary>
        public virtual GeoUnit Child { get; set; }

        /// <summary>
        /// Top unit of the hierarchy the Parent–Child pair belongs to, stored on each row.
        /// </summary>
        public virtual GeoUnit Root { get; set; }
	}
}
