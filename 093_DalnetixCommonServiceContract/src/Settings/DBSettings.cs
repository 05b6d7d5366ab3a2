using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Settings
{
	/// <summary>
	/// Database options for collation, culture and full-text search.
	/// </summary>
	public class DBSettings
	{
        public string SqlCollation { get; set; }

        public string CultureName { get; set; }

        /// <summary>
        /// SearchOnlyInFTDFValue limits search to the full-text default field values.
        /// </summary>
        public bool SearchOnlyInFTDFValue { get; set; }

        /// <summary>
        /// Represents default value when showing search by spec / FT grid (search main grid from MGS) - it should be corresponds with SearchContractInField type property - set activated fields from contract type or not(null)
        /// </summary>
        public Guid? InstitutionFullTextSearchDFValue { get; set; }
        
        /// <summary>
        /// Represents default value when showing search by spec / FT grid (search main grid from MGS) - it should be corresponds with SearchContractInField type property - set activated fields from contract type or not(null)
        /// </summary>
        public Guid? PersonFullTextSearchDFValue { get; set; }

        /// <summary>
        /// Represents SearchContractInField ET
        /// </summary>
        public IList<Guid> SearchContractFields { get; set; }

        /// <summary>
        /// Represents FullTextSearchContractInField ET
        /// </summary>
        public IList<Guid> FullTextSearchContractFields { get; set; }
    }
}
