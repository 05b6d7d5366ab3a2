using System;
using System.Collections.Generic;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

	/// <summary>
	/// <para>Skupina uživatelů.</para>
	/// </summary>
	[Serializable]
	public class Group : BaseObject
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public Group() { BeTypeNumber = 92; UserGroups = new List<UserGroup>(); }

				#region Získání vlastností

		/// <summary>
        /// Name - Název skupiny
		/// </summary>
        public virtual System.String Name { get; set; }

        /// <summary>
        /// Relace na skupiny uzivatelu
        /// </summary>
        public virtual IList<UserGroup> UserGroups { get; set; }

		#endregion

		#region Overrides

		#endregion

		#region Static methods

		#endregion

		#region Constructors

		#endregion

		#region Private members

		#endregion
    }
}
