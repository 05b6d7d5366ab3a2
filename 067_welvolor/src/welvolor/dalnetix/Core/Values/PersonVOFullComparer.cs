/*
 * Equality comparer for PersonVO that treats two people as equal when their name parts, IdNo
 * fields, titles, BirthNumber, Ico and the Ids of their Type and HomeAddress all match. The
 * person's own Id plays no part. GetHashCode folds the fields into one int with a multiply-by-397
 * and XOR chain.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Porovnva len zkldn hodnoty osoby
    /// </summary>
    public class PersonVOFullComparer : IEqualityComparer<PersonVO>
    {

        public bool Equals(PersonVO x, PersonVO y)
        {
            // The same reference, including two nulls, is equal, and exactly one null is unequal.
            // Objects of different runtime types never match, so a subclass instance never equals
            // a plain PersonVO with the same values.
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return false;
            if (ReferenceEquals(y, null)) return false;
            if (x.GetType() != y.GetType()) return false;
            // The static object.Equals compares each field, so two nulls match and null never
            // matches a value. Type and HomeAddress are compared by Id only, and a missing object
            // yields a null Id.
            return Equals(x.FirstName, y.FirstName)
                && Equals(x.MiddleName, y.MiddleName)
                && Equals(x.LastName, y.LastName)
                && Equals(x.IdNo1, y.IdNo1)
                && Equals(x.IdNo2, y.IdNo2)
                && Equals(x.IdNo3, y.IdNo3)
                && Equals(x.TitleAfter, y.TitleAfter)
                && Equals(x.TitleBefore, y.TitleBefore)
                && Equals(x.Type?.Id, y.Type?.Id)
                && Equals(x.HomeAddress?.Id, y.HomeAddress?.Id)
                && Equals(x.BirthNumber, y.BirthNumber)
                && Equals(x.Ico, y.Ico);
        }

        public int GetHashCode(PersonVO obj)
        {
            // unchecked lets the repeated multiplication wrap around on overflow instead of
            // throwing when the build checks arithmetic.
            unchecked
            {
                // FirstName may be null, for example for a company.
                int hashCode = obj.FirstName != null ? obj.FirstName.GetHashCode() : 0;
                // Each step multiplies the running value by 397 and XORs in the next field's hash,
                // with a null field adding 0. For example, a running value of 1 and a next hash of
                // 2 give 397 ^ 2 = 399.
                hashCode = (hashCode * 397) ^ (obj.MiddleName != null ? obj.MiddleName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.LastName != null ? obj.LastName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.IdNo1 != null ? obj.IdNo1.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.IdNo2 != null ? obj.IdNo2.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.IdNo3 != null ? obj.IdNo3.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.TitleAfter != null ? obj.TitleAfter.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.TitleBefore != null ? obj.TitleBefore.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.Type?.Id != null ? obj.Type.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.HomeAddress?.Id != null ? obj.HomeAddress.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.BirthNumber != null ? obj.BirthNumber.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.Ico != null ? obj.Ico.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
