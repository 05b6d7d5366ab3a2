using System;
using System.Collections.Generic;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

	/// <summary>
    /// Instituce jako takový je definována na úrovni Entity nemá svůj vlastní klíč.
	/// </summary>
	[Serializable]
	public class InstitutionUnit : BusinessEntity
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public InstitutionUnit() {  Workplaces = new List<Workplace>(); BeTypeNumber = 14; }

		/// <summary>
		/// PR organizace
		/// </summary>
        public virtual System.String Idno1 { get; set; }

		/// <summary>
		/// Lektorská skupina na PR organizaci
		/// </summary>
        public virtual System.String Idno2 { get; set; }

        /// <summary>
		/// IK interní pojmenování, PR útvaru
		/// </summary>
        public virtual System.String Idno3 { get; set; }

		/// <summary>
		/// Název
		/// </summary>
        public virtual System.String Name { get; set; }

        /// <summary>
        /// Address of the unit, separate from the parent Institution.Address.
        /// </summary>
        public virtual Address Address { get; set; }

		/// <summary>
		/// Typ organizační jednotky
		/// </summary>
        public virtual DramerexType InstitutionUnitType { get; set; }

		/// <summary>
		/// Vztah na consumera
		/// </summary>
        public virtual Institution Institution { get; set; }

		/// <summary>
        /// Výčet všech pracovišť 
		/// </summary>
        public virtual IList<Workplace> Workplaces { get; set; }
    }
}
