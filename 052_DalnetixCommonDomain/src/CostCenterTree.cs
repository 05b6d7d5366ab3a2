using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Dvojice rodič - potomek, pro optimalizaci hledání v hierrachii. Každá podřízená jednotka je v tabulce zastoupena tolikrát kolik má rodičů.
	/// </summary>
	public class CostCenterTree : BaseObject
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public CostCenterTree() { BeTypeNumber = 703; }

		#region Získání vlastností

        /// <summary>
        /// Parent - Rodič
        /// </summary>
        public virtual CostCenter Parent { get; set; }
        /// <summary>
        /// Child - Potomek
        /// </summary>
        public virtual CostCenter Child { get; set; }

		#endregion

		#region Overrides

		#endregion

		#region Static methods

		#endregion

		#region Private members

		#endregion
    }
}
