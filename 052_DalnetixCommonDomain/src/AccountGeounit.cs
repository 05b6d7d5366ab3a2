using System;
using System.Xml.Serialization;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// AccountGeounit class
    /// </summary>
    [Serializable]
    public class AccountGeounit : BaseObject
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public AccountGeounit()
        {
            // Stamps the AccountGeounit type number; the link object pairs one account with one
            // geounit.
            BeTypeNumber = (int)BeTypes.AccountGeounit;
        }

        /// <summary>
        /// Geounit
        /// </summary>
        public virtual GeoUnit GeoUnit { get; set; }


        /// <summary>
        /// Account
        /// </summary>
        public virtual Account Account { get; set; }
    }
}
