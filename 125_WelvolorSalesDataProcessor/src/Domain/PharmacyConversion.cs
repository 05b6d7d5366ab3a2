using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// The pharmacy (place of delivery) a row of a distributor file names: its code at the
    /// distributor and its name and address.
    /// </summary>
    public class PharmacyConversion
    {
        public virtual string PlaceCode { get; set; }
        public virtual string PlaceName { get; set; }
        public virtual string PlaceAddress { get; set; }
        public virtual string PlaceCity { get; set; }
        public virtual string PlacePostalCode { get; set; }
        public virtual string PlaceIco { get; set; }
        public virtual string PlaceIdno2 { get; set; }
        public virtual Distributor Distributor { get; set; }

        public virtual string PlaceTypeCode { get; set; }
        public virtual string PlaceTypeName { get; set; }

        /// <summary>
        /// True when neither a code nor a name nor an address is given.
        /// </summary>
        public virtual bool IsEmpty =>
            string.IsNullOrWhiteSpace(PlaceCode) && string.IsNullOrWhiteSpace(PlaceName) &&
            string.IsNullOrWhiteSpace(PlaceAddress) && string.IsNullOrWhiteSpace(PlaceCity) &&
            string.IsNullOrWhiteSpace(PlacePostalCode);

        /// <summary>
        /// Blank values become null, the others lose surrounding spaces.
        /// </summary>
        public virtual void Trim()
        {
            PlaceCode = TrimOrNull(PlaceCode);
            PlaceName = TrimOrNull(PlaceName);
            PlaceAddress = TrimOrNull(PlaceAddress);
            PlaceCity = TrimOrNull(PlaceCity);
            PlacePostalCode = TrimOrNull(PlacePostalCode);
            PlaceIco = TrimOrNull(PlaceIco);
        }

        /// <summary>
        /// A stable code for a pharmacy given without one, built from the MD5 of its name and
        /// address, so the same pharmacy always gets the same code.
        /// </summary>
        public virtual string GenerateUniquePlaceCode()
        {
            if (string.IsNullOrWhiteSpace(PlaceName) && string.IsNullOrWhiteSpace(PlaceAddress))
                throw new ArgumentNullException(nameof(PlaceName));
            var text = string.Join("|", PlaceName, PlaceAddress, PlaceCity, PlacePostalCode);
            return Convert.ToBase64String(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(text)));
        }

        private static string TrimOrNull(string value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();
    }
}
