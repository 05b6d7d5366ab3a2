using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Geounit
    /// </summary>
    public class City : BaseObject
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="id">Id</param>
        public City(Guid id)
            :this()
        {
            // Chains to the default constructor so the type number is set before the id.
            Id = id;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public City()
            : base()
        {
            // Stamps the City type number.
            BeTypeNumber = (int)BeTypes.City;
        }

        /// <summary>
        /// Name of the geounit
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Geounit
        /// </summary>
        public virtual GeoUnit GeoUnit { get; set; }
    }
}
