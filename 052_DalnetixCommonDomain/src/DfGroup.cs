using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Skupina položek na kartě
    /// </summary>
    [Serializable]
	public class DfGroup : BusinessEntity
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public DfGroup() { DfItems = new List<DfItem>(); BeTypeNumber = 60; }

		/// <summary>
		/// USER.DFGROUP - Copy of store group
		/// </summary>
        public virtual System.String Attributes { get; set; }

        /// <summary>
        /// An identifier string with no documented meaning, like the Idno fields on the other
        /// entities.
        /// </summary>
        public virtual System.String Idno1 { get; set; }

		/// <summary>
		/// Klíč pro přestavení na kartě
		/// </summary>
        public virtual System.String Key { get; set; }

		/// <summary>
		/// Úroveň zanoření skupiny - není údaj, ale pro optimalizaci?
		/// </summary>
        public virtual System.Int32? Level { get; set; }

		/// <summary>
		/// Název voleb pro uživatele na kartě
		/// </summary>
        public virtual System.String Name { get; set; }

		/// <summary>
		/// Vztah na otcovskou skupinu
		/// </summary>
        public virtual DfGroup ParentGroup { get; set; }

		/// <summary>
		/// Přesouvání voleb po kartě
		/// </summary>
        public virtual Int32 Sorder { get; set; }

		/// <summary>
		/// Výčet všech voleb ve skupině
		/// </summary>
        public virtual IList<DfItem> DfItems { get; set; }
    }
}
