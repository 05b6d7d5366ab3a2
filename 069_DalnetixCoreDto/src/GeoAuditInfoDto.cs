/*
 * Holds an audited position reading with optional measurements and the entity it relates to, plus
 * an immutable latitude and longitude pair compared by value.
 */
using System;

namespace Dalnetix.Core.Dto
{
    public class GeoAuditInfoDto: AuditInfoBaseDto
    {
        public virtual decimal? Latitude { get; set; }
        public virtual decimal? Longitude { get; set; }
        public decimal? Accuracy { get; set; }
        public decimal? Altitude { get; set; }
        public decimal? AltitudeAccuracy { get; set; }
        public decimal? Speed { get; set; }
        public Guid? EntityId { get; set; }
    }

    public struct GeoCoordinatesDto
    {
        private readonly double latitude;
        private readonly double longitude;

     
        public double Latitude
        {
            get { return this.latitude; }
        }

       
        public double Longitude
        {
            get { return this.longitude; }
        }

        public GeoCoordinatesDto(double latitude, double longitude)
        {
            this.latitude = latitude;
            this.longitude = longitude;
        }

        public override string ToString()
        {
            return string.Format("{0},{1}", this.Latitude, this.Longitude);
        }

        public override bool Equals(object other)
        {
            // Only another GeoCoordinatesDto can be equal; a boxed value is unboxed and compared
            // field by field.
            return other is GeoCoordinatesDto && this.Equals((GeoCoordinatesDto)other);
        }

        public bool Equals(GeoCoordinatesDto other)
        {
            // Exact double comparison, so 48.1 and 48.1000001 are different.
            return this.Latitude == other.Latitude && this.Longitude == other.Longitude;
        }

        public override int GetHashCode()
        {
            // XOR of both hashes, so (1,2) and (2,1) hash alike though they are unequal.
            return this.Latitude.GetHashCode() ^ this.Longitude.GetHashCode();
        }
    }

}
