using System;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
    /// Komentář
	/// </summary>
	public class Comment : BaseObject
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public Comment() { BeTypeNumber = 71; }

				#region Získání vlastností

		/// <summary>
        /// ParentId - Reference na matku
		/// </summary>
        public virtual System.Guid? ParentId { get; set; }
		/// <summary>
        /// AuthorId - Autor
		/// </summary>
        public virtual System.Guid AuthorId { get; set; }
		/// <summary>
        /// Format - Formát(html, plain)
		/// </summary>
        public virtual string Format { get; set; }
		/// <summary>
        /// Html - HTML zápis
		/// </summary>
        public virtual string Html { get; set; }
		/// <summary>
        /// Plain - Prostý text
		/// </summary>
        public virtual string Plain { get; set; }
        /// <summary>
        /// State - Stav (Open, Resolved, Deleted)
        /// </summary>
        public virtual System.String State { get; set; }
        /// <summary>
        /// ResolvedById - Id uzivatele, ktery nastavil resolve
        /// </summary>
        public virtual System.Guid? ResolvedById { get; set; }
        /// <summary>
        /// ResolvedOn - Casove razitko resolvu
        /// </summary>
        public virtual System.DateTime? ResolvedOn { get; set; }
        /// <summary>
        /// DeletedById - Id uzivatele, ktery nastavil delete
        /// </summary>
        public virtual System.Guid? DeletedById { get; set; }
        /// <summary>
        /// DeletedOn - Casove razitko delete
        /// </summary>
        public virtual System.DateTime? DeletedOn { get; set; }
        /// <summary>
        /// Sealed - Uzamčený komentář
        /// </summary>
        public virtual bool Sealed { get; set; }

		#endregion

		#region Overrides

		#endregion

		#region Static methods

		#endregion

		#region Private members

		#endregion
    }
}
