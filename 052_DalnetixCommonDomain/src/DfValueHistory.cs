using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

    /// <summary>
    /// Historie hodnot přidělených k jednotlivým voleb na obrazovce.
    /// </summary>
    [Serializable]
	public class DfValueHistory : BusinessEntity
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public DfValueHistory() { BeTypeNumber = 65; }

        /// <summary>
        /// The kind of change recorded, such as an insert, update or delete state.
        /// </summary>
        public virtual ObjectState HFlag { get; set; }
		/// <summary>
        /// DFVALHIST - Kdy probehla zmena
		/// </summary>
        public virtual System.DateTime? HChangedate { get; set; }
		/// <summary>
        /// DFVALHIST - Jmeno uzivatele ktery ji provedl
		/// </summary>
        public virtual System.String HChangeuser { get; set; }

        /// <summary>
        /// Id of the user the historic value belonged to. This is not the user who made the change,
        /// which is HChangeuser.
        /// </summary>
        public virtual System.Guid? User { get; set; }

        /// <summary>
        /// The value as it stood at the time of the change.
        /// </summary>
        public virtual System.String Value { get; set; }

        /// <summary>
        /// The item whose value changed.
        /// </summary>
        public virtual DfItem DfItem { get; set; }
		/// <summary>
        /// DFVALHIST - Přiřazeno konkrétnímu objektu
		/// </summary>
        public virtual System.Guid Owner { get; set; }

    }
}
