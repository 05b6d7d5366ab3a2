using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

    /// <summary>
    /// Hodnoty přidělené k jednotlivým voleb na obrazovce. 
    /// </summary>
    [Serializable]
	public class DfValue : BusinessEntity
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public DfValue() { BeTypeNumber = 64; }

        /// <summary>
        /// The value is kept as a string whatever the item's DataType is.
        /// </summary>
        public virtual System.String Value { get; set; }

        /// <summary>
        /// The item definition this value belongs to.
        /// </summary>
        public virtual DfItem DfItem { get; set; }
		/// <summary>
        /// DFVALUE - Přiřazeno konkrétnímu objektu
		/// </summary>
        public virtual System.Guid Owner { get; set; }

        /// <summary>
        /// The user the value belongs to, alongside the Owner object.
        /// </summary>
        public virtual User User { get; set; }

    }
}
