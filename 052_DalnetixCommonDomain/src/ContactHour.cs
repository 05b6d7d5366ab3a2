using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

    /// <summary>
    /// Kontaktní hodiny
    /// </summary>
    [Serializable]
	public class ContactHour : BaseObject
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public ContactHour() { BeTypeNumber = 18; }

        /// <summary>
        /// Defaultní hodnota pro ContactHour.
        /// </summary>
        public static readonly DateTime Default = new DateTime(1900, 1, 1);

		/// <summary>
        /// Day - Den
		/// </summary>
        public virtual short Day { get; set; }
		/// <summary>
        /// From - Od
		/// </summary>
        public virtual System.DateTime? From { get; set; }
		/// <summary>
        /// IsPrimary - Primární
		/// </summary>
        public virtual bool? IsPrimary { get; set; }
		/// <summary>
        /// Owner - Majitel
		/// </summary>
        public virtual System.Guid Owner { get; set; }
		/// <summary>
        /// Seq - Pořadí
		/// </summary>
        public virtual short Seq { get; set; }
		/// <summary>
        /// To - Do
		/// </summary>
        public virtual System.DateTime? To { get; set; }
	}
}
