using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Citizenship class
    /// </summary>
    [Serializable]
    public class Citizenship : BaseObject
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Citizenship()
        {
            // Stamps the Citizenship type number, linking a person to a geounit.
            BeTypeNumber = (int)BeTypes.Citizenship;
        }

        /// <summary>
        /// Person's data
        /// </summary>
        public virtual Person Person { get; set; }


        /// <summary>
        /// Geounit of the citizenship
        /// </summary>
        public virtual GeoUnit GeoUnit { get; set; }
    }
}
