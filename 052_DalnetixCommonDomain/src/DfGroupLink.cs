using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

	/// <summary>
    /// Skupina položek na kartě
	/// </summary>
    [Serializable]
    public class DfGroupLink : BusinessEntity
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public DfGroupLink() { BeTypeNumber = 62; }

        /// <summary>
        /// Key of the business entity this group is attached to.
        /// </summary>
        public virtual System.String LinkBeKey { get; set; }

        /// <summary>
        /// The group being attached. It pairs with LinkBeKey, so one group can be linked to many
        /// entities.
        /// </summary>
        public virtual DfGroup DfGroup { get; set; }
    }
}
