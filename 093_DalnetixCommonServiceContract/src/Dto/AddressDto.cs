/*
 * Transfer object for a postal and contact address tied to a geographic unit and an address type,
 * with optional coordinates. New instances start active, and ToString gives a short one-line form
 * for display.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class AddressDto : ObjectWithExtIdDto
    {
        public AddressDto()
        {
            // Every new instance starts active unless a caller sets the flag to false afterwards.
            IsActive = true;
        }

        public virtual string Line1 { get; set; }
        public virtual string Line2 { get; set; }

        public virtual string Line3 { get; set; }

        public virtual string City { get; set; }

        public virtual string EmailHome { get; set; }

        public virtual string EmailWork { get; set; }

        public virtual string FaxWork { get; set; }

        public virtual GeoUnitDto GeoUnit { get; set; }

        public virtual string Parish { get; set; }

        public virtual string PhoneCell { get; set; }

        public virtual string PhoneHome { get; set; }

        public virtual string PhoneWork1 { get; set; }

        public virtual string PhoneWork2 { get; set; }

        public virtual string PhoneWork3 { get; set; }

        public virtual string PrintName { get; set; }

        public virtual string SortName { get; set; }

        public virtual string Zip { get; set; }

        public virtual Guid AddressTypeId { get; set; }

        public virtual string AddressTypeName { get; set; }

        /// <summary>
        /// Nullable, so a missing coordinate stays distinct from a real zero.
        /// </summary>
        public virtual decimal? Latitude { get; set; }

        public virtual decimal? Longitude { get; set; }

        public virtual bool IsActive { get; set; }
        public virtual Guid? CountryId { get; set; }

        public virtual DateTime? AddDate { get; set; }

        public override string ToString()
        {
            // Example: Line1 "Main 5", Zip "11000", City "Prague" gives "Main 5, 11000 Prague";
            // null parts become empty text, so the comma and spaces still appear.
            return $"{Line1}, {Zip} {City}";
        }
    }
}
