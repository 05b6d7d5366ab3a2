using System;
using System.Collections.Generic;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

    /// <summary>
    /// Zeměpisná jednotka
    /// </summary>
    [Serializable]
	public class GeoUnit : BusinessEntity
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public GeoUnit() { BeTypeNumber = 110; }

        /// <summary>
        /// Display name of the unit.
        /// </summary>
        public virtual System.String Name { get; set; }

		/// <summary>
		/// Pořadí
		/// </summary>
        public virtual Int32 Sorder { get; set; }

		/// <summary>
		/// Id umber 1
		/// </summary>
        public virtual System.String Idno1 { get; set; }

		/// <summary>
		/// Id number 2
		/// </summary>
        public virtual System.String Idno2 { get; set; }

        /// <summary>
        /// Third identifier, matching Idno1 and Idno2.
        /// </summary>
        public virtual System.String Idno3 { get; set; }

		/// <summary>
		/// Hieararchy
		/// </summary>
        public virtual GeoUnitType GeoType { get; set; }

		/// <summary>
		/// Měna v které je prováděna platba a zúčtování
		/// </summary>
        public virtual IList<Currency> Currencies { get; set; }
    }
}
