using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Equality on identifying fields, company name and type id, ignoring VDL, for example to find
    /// duplicate institutions that differ only there.
    /// </summary>
    public class InstitutionVOExceptVDLComparer: IEqualityComparer<InstitutionVO>
    {
        #region Methods

        public bool Equals(InstitutionVO x, InstitutionVO y)
        {
            // Check whether the compared objects reference the same data.
            if (Object.ReferenceEquals(x, y)) return true;

            // Check whether any of the compared objects is null.
            if (x == null) return false;
            // Null never equals a non-null instance, while two nulls were already equal by
            // reference.
            if (y == null) return false;

            // Subclasses never compare equal to their base, even with identical fields.
            if (x.GetType() != y.GetType())
                return false;

            // Check whether the objects' properties are equal.
            return x.Ico == y.Ico && x.Dic == y.Dic && x.IBAN == y.IBAN && x.IdNo1 == y.IdNo1 && x.IdNo2 == y.IdNo2 && x.IdNo3 == y.IdNo3 
                && x.CompanyName == y.CompanyName && x.Type?.Id == y.Type?.Id;
        }

        public int GetHashCode(InstitutionVO obj)
        {
            // Get hash code for the Ico field if it is not null.
            var hcIco = obj.Ico == null ? 0 : obj.Ico.GetHashCode();

            // Get hash code for the Dic field if it is not null.
            var hcDic = obj.Dic == null ? 0 : obj.Dic.GetHashCode();

            // Get hash code for the IBAN field if it is not null.
            var hcIBAN = obj.IBAN == null ? 0 : obj.IBAN.GetHashCode();

            // Get hash code for the IdNo1 field if it is not null.
            var hcIdNo1 = obj.IdNo1 == null ? 0 : obj.IdNo1.GetHashCode();

            // Get hash code for the IdNo2 field if it is not null.
            var hcIdNo2 = obj.IdNo2 == null ? 0 : obj.IdNo2.GetHashCode();

            // Get hash code for the IdNo3 field if it is not null.
            var hcIdNo3 = obj.IdNo3 == null ? 0 : obj.IdNo3.GetHashCode();

            // Get hash code for the CompanyName field if it is not null.
            var hcCompanyName = obj.CompanyName == null ? 0 : obj.CompanyName.GetHashCode();


            // Get hash code for the Type field if it is not null.
            var hcType = obj.Type == null ? 0 : obj.Type.Id.GetHashCode();

            //Combine the hash codes of the fields.
            unchecked
            {
                // Multiplying by the odd prime 397 before each XOR makes field order matter, so
                // swapped values such as Ico and Dic hash differently; unchecked lets overflow
                // wrap.
                var hash = hcIco;
                hash = (hash * 397) ^ hcDic;
                hash = (hash * 397) ^ hcIBAN;
                hash = (hash * 397) ^ hcIdNo1;
                hash = (hash * 397) ^ hcIdNo2;
                hash = (hash * 397) ^ hcIdNo3;
                hash = (hash * 397) ^ hcCompanyName;
                // Null Type and a Type whose id hashes to zero share a hash, which is allowed
                // since Equals still separates them.
                hash = (hash * 397) ^ hcType;
                return hash;
            }
        }

        #endregion
    }

    /// <summary>
    /// Same as the comparer above but VDL must match too, so Equals and GetHashCode include it to
    /// stay consistent.
    /// </summary>
    public class InstitutionVOFullComparer: IEqualityComparer<InstitutionVO>
    {
        #region Methods

        public bool Equals(InstitutionVO x, InstitutionVO y)
        {
            // Check whether the compared objects reference the same data.
            if (Object.ReferenceEquals(x, y)) return true;

            // Check whether any of the compared objects is null.
            if (x == null) return false;
            if (y == null) return false;

            if (x.GetType() != y.GetType())
                return false;

            // Check whether the objects' properties are equal.
            return x.Ico == y.Ico && x.Dic == y.Dic && x.IBAN == y.IBAN && x.IdNo1 == y.IdNo1 && x.IdNo2 == y.IdNo2 && x.IdNo3 == y.IdNo3 
                && x.CompanyName == y.CompanyName && x.Type?.Id == y.Type?.Id && x.VDL == y.VDL;
        }

        public int GetHashCode(InstitutionVO obj)
        {
            // Get hash code for the Ico field if it is not null.
            var hcIco = obj.Ico == null ? 0 : obj.Ico.GetHashCode();

            // Get hash code for the Dic field if it is not null.
            var hcDic = obj.Dic == null ? 0 : obj.Dic.GetHashCode();

            // Get hash code for the IBAN field if it is not null.
            var hcIBAN = obj.IBAN == null ? 0 : obj.IBAN.GetHashCode();

            // Get hash code for the IdNo1 field if it is not null.
            var hcIdNo1 = obj.IdNo1 == null ? 0 : obj.IdNo1.GetHashCode();

            // Get hash code for the IdNo2 field if it is not null.
            var hcIdNo2 = obj.IdNo2 == null ? 0 : obj.IdNo2.GetHashCode();

            // Get hash code for the IdNo3 field if it is not null.
            var hcIdNo3 = obj.IdNo3 == null ? 0 : obj.IdNo3.GetHashCode();

            // Get hash code for the CompanyName field if it is not null.
            var hcCompanyName = obj.CompanyName == null ? 0 : obj.CompanyName.GetHashCode();


            // Get hash code for the Type field if it is not null.
            var hcType = obj.Type == null ? 0 : obj.Type.Id.GetHashCode();


            // Get hash code for the VDL field if it is not null.
            var hcVdl = obj.VDL.HasValue ? obj.VDL.GetHashCode() : 0;

            //Combine the hash codes of the fields.
            unchecked
            {
                // Same 397 multiply-and-XOR chain, with VDL folded in last; a missing VDL
                // contributes zero.
                var hash = hcIco;
                hash = (hash * 397) ^ hcDic;
                hash = (hash * 397) ^ hcIBAN;
                hash = (hash * 397) ^ hcIdNo1;
                hash = (hash * 397) ^ hcIdNo2;
                hash = (hash * 397) ^ hcIdNo3;
                hash = (hash * 397) ^ hcCompanyName;
                hash = (hash * 397) ^ hcType;
                hash = (hash * 397) ^ hcVdl;
                return hash;
            }
        }

        #endregion
    }
}
