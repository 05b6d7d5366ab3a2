/*
 * Ties a User to a decimal Discount and an Exclude flag, with BeTypeNumber 130.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

	/// <summary>
	/// Entity
	/// </summary>
	[Serializable]
	public class License : BaseObject
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public License() { BeTypeNumber = 130; }

        /// <summary>
        /// Stored as decimal, exact for fractional values.
        /// </summary>
        public virtual Decimal Discount { get; set; }

        public virtual User User { get; set; }

        public virtual bool Exclude { get; set; }
    }
}
