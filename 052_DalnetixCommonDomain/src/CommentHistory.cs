using System;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// <para>Commet history object</para>
	/// </summary>
	public class CommentHistory : BaseObject
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public CommentHistory() { BeTypeNumber = 72; }

				#region Získání vlastností

		/// <summary>
        /// CommentId - Reference na komentář
		/// </summary>
        public virtual System.Guid CommentId { get; set; }
		/// <summary>
        /// AuthorId - Autor
		/// </summary>
        public virtual System.Guid AuthorId { get; set; }
		/// <summary>
        /// Html - HTML zápis
		/// </summary>
        public virtual string Html { get; set; }
		/// <summary>
        /// Plain - Prostý text
		/// </summary>
        public virtual string Plain { get; set; }

		#endregion

		#region Overrides

		#endregion

		#region Static methods

		#endregion

		#region Private members

		#endregion
    }
}
