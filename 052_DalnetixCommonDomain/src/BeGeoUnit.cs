using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// BeGeoUnit class
    /// </summary>
	[Serializable]
    public class BeGeoUnit : BaseObject
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public BeGeoUnit()
        {
            // Stamps the BeGeoUnit type number, linking a person to a geounit through a relation
            // type.
            BeTypeNumber = (int)BeTypes.BeGeoUnit;
        }

		/// <summary>
		/// Person
		/// </summary>
        public virtual Person Person { get; set; }

		/// <summary>
		/// Type of the relationship
		/// </summary>
        public virtual RelationType RelationType { get; set; }

		/// <summary>
		/// Geounit of the relationship
		/// </summary>
        public virtual GeoUnit GeoUnit { get; set; }
    }
}
