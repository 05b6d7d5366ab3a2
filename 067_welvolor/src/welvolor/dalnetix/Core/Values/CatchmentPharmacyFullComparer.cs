/*
 * Equality comparer for CatchmentPharmacyVO that looks only at Type, CooperativeInstitution,
 * Institution and Idno1, ignoring the other fields such as Person, User and Percentage.
 */
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values
{
    public class CatchmentPharmacyFullComparer : IEqualityComparer<CatchmentPharmacyVO>
    {
        public bool Equals(CatchmentPharmacyVO x, CatchmentPharmacyVO y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return false;
            if (ReferenceEquals(y, null)) return false;
            // Instances of different runtime types never compare equal.
            if (x.GetType() != y.GetType()) return false;
            // Type and the two institutions go through object.Equals, so they match by their own
            // Equals; Idno1 is compared as a string by value.
            return Equals(x.Type, y.Type) && Equals(x.CooperativeInstitution, y.CooperativeInstitution) &&
                   Equals(x.Institution, y.Institution) && x.Idno1 == y.Idno1;}

        public int GetHashCode(CatchmentPharmacyVO obj)
        {
            unchecked
            {
                // Hashes the same four fields with the multiply-by-397-and-xor pattern, nulls
                // counting as 0, so objects equal under Equals hash alike as long as those types
                // keep their Equals and GetHashCode consistent.
                var hashCode = (obj.Type != null ? obj.Type.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^
                           (obj.CooperativeInstitution != null ? obj.CooperativeInstitution.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.Institution != null ? obj.Institution.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.Idno1 != null ? obj.Idno1.GetHashCode() : 0);
              
                return hashCode;
            }
        }
    }
}
