/*
 * Identifies a distributor, an institution code and an institution id. It exposes a comparer that
 * treats two instances as equal when all three values match, so that hashing collections or
 * Distinct can remove duplicates.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class DistInstCollision
    {
        public Guid? DistributorId { get; set; }
        public string DistributorInstitutionCode { get; set; }
        public Guid? InstitutionId { get; set; }

        #region Comparer

        public static readonly IEqualityComparer<DistInstCollision> DistInstCollisionComparer = new DistInstCollisionEqualityComparer();

        private sealed class DistInstCollisionEqualityComparer : IEqualityComparer<DistInstCollision>
        {
            public bool Equals(DistInstCollision x, DistInstCollision y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (ReferenceEquals(x, null)) return false;
                if (ReferenceEquals(y, null)) return false;
                // Only identical runtime types match, so an instance of a subclass never equals a
                // base instance that holds the same values.
                if (x.GetType() != y.GetType()) return false;
                // The string == comparison is ordinal and case-sensitive, so the codes "ab" and
                // "AB" differ.
                return x.DistributorId.Equals(y.DistributorId) && x.DistributorInstitutionCode == y.DistributorInstitutionCode && x.InstitutionId.Equals(y.InstitutionId);
            }

            public int GetHashCode(DistInstCollision obj)
            {
                unchecked
                {
                    // A null nullable Guid hashes to 0, and a null code contributes 0, so null
                    // fields never throw. Multiplying by 397 and XORing mixes the fields in order,
                    // and unchecked lets the product wrap around.
                    var hashCode = obj.DistributorId.GetHashCode();
                    hashCode = (hashCode * 397) ^ (obj.DistributorInstitutionCode != null ? obj.DistributorInstitutionCode.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ obj.InstitutionId.GetHashCode();
                    return hashCode;
                }
            }
        }

        #endregion
    }
}
