/*
 * Compares two AddressVO instances field by field wherever an IEqualityComparer<AddressVO> is
 * accepted, such as a HashSet or LINQ Distinct. Equals checks reference identity and nulls first,
 * then requires the same runtime type, then compares every listed field. GetHashCode folds the
 * same fields into one int. The two methods must stay in step: a field added to one but not the
 * other can send equal addresses to different hash buckets.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{

    public class AddressVOFullComparer : IEqualityComparer<AddressVO>
    {
        public bool Equals(AddressVO x, AddressVO y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return false;
            if (ReferenceEquals(y, null)) return false;
            // A subclass instance never equals a base-class instance here, even when every
            // compared field matches.
            if (x.GetType() != y.GetType()) return false;
            // Street, Country and Location go through object.Equals, so they match by their own
            // types' equality, while GeoUnit and Type are matched only by Id; null-conditional
            // access makes two missing GeoUnits or Types compare equal.
            return x.Active == y.Active && x.HouseNo == y.HouseNo && Equals(x.Street, y.Street) && Equals(x.Country, y.Country) && Equals(x.Location, y.Location) && x.ManualLocationResolveStatus == y.ManualLocationResolveStatus && Equals(x.GeoUnit?.Id, y.GeoUnit?.Id) && x.IdNo1 == y.IdNo1 && x.IdNo2 == y.IdNo2 && x.IdNo3 == y.IdNo3 && Equals(x.Type?.Id, y.Type?.Id) && x.AddressLine1 == y.AddressLine1 && x.AddressLine2 == y.AddressLine2 && x.AddressLine3 == y.AddressLine3 && x.City == y.City && x.Parish == y.Parish && x.Zip == y.Zip && x.PhoneWork1 == y.PhoneWork1 && x.PhoneWork2 == y.PhoneWork2 && x.PhoneWork3 == y.PhoneWork3 && x.PhoneHome == y.PhoneHome && x.PhoneCell == y.PhoneCell && x.FaxWork == y.FaxWork && x.EmailWork == y.EmailWork && x.EmailHome == y.EmailHome;
        }

        /// <summary>
        /// obj is dereferenced at once, so passing null throws NullReferenceException.
        /// </summary>
        public int GetHashCode(AddressVO obj)
        {
            // unchecked lets the repeated multiply wrap around on overflow instead of throwing
            // when the build checks arithmetic.
            unchecked
            {
                // Each following step multiplies the running value by 397 and xors in the next
                // field's hash, so field order matters and null references add 0; with Active true
                // (hash 1) and HouseNo null, the second step gives 1*397 ^ 0 = 397.
                var hashCode = obj.Active.GetHashCode();
                hashCode = (hashCode * 397) ^ (obj.HouseNo != null ? obj.HouseNo.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.Street != null ? obj.Street.Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.Country != null ? obj.Country.Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.Location != null ? obj.Location.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ obj.ManualLocationResolveStatus.GetHashCode();
                hashCode = (hashCode * 397) ^ (obj.GeoUnit != null ? obj.GeoUnit.Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.IdNo1.GetHashCode());
                hashCode = (hashCode * 397) ^ (obj.IdNo2.GetHashCode());
                hashCode = (hashCode * 397) ^ (obj.IdNo3.GetHashCode());
                hashCode = (hashCode * 397) ^ (obj.Type != null ? obj.Type.Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.AddressLine1 != null ? obj.AddressLine1.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.AddressLine2 != null ? obj.AddressLine2.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.AddressLine3 != null ? obj.AddressLine3.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.City != null ? obj.City.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.Parish != null ? obj.Parish.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.Zip != null ? obj.Zip.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.PhoneWork1 != null ? obj.PhoneWork1.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.PhoneWork2 != null ? obj.PhoneWork2.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.PhoneWork3 != null ? obj.PhoneWork3.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.PhoneHome != null ? obj.PhoneHome.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.PhoneCell != null ? obj.PhoneCell.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.FaxWork != null ? obj.FaxWork.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.EmailWork != null ? obj.EmailWork.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.EmailHome != null ? obj.EmailHome.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
