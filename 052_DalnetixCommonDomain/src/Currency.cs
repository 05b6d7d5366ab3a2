using System;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

	/// <summary>
	/// Entity Měna
	/// </summary>
	public class Currency : BaseObject
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public Currency() { BeTypeNumber = 3600; }

				#region Získání vlastností

		/// <summary>
        /// Name - Název
		/// </summary>
        public virtual System.String Name { get; set; }
		/// <summary>
        /// Code - Kod
		/// </summary>
        public virtual System.String Code { get; set; }
		/// <summary>
        /// Abbrev - Zkratka
		/// </summary>
        public virtual System.String Abbrev { get; set; }
		/// <summary>
        /// Primary valid from - Platná od primární
		/// </summary>
        public virtual System.DateTime? PrimaryFrom { get; set; }
		/// <summary>
        /// Prinary valid to - Platná do
		/// </summary>
        public virtual System.DateTime? PrimaryTo { get; set; }
		/// <summary>
        /// Secondary valid from - Platná od případně certifikátů
		/// </summary>
        public virtual System.DateTime? SecondaryFrom { get; set; }
		/// <summary>
        /// Secondary valid to - Platná do
		/// </summary>
        public virtual System.DateTime? SecondaryTo { get; set; }

		#endregion

		#region Overrides

		#endregion

		#region Static methods

		#endregion

		#region Private members

		#endregion
    }
}
