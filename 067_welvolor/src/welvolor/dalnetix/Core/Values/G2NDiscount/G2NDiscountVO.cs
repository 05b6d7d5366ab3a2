/*
 * Discount record holding a state type, a discount type and a list of (Guid, string) pairs for
 * distributor institution codes to add. The list is null until it is assigned.
 */
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values.G2NDiscount
{
    public class G2NDiscountVO : BaseVO
    {
        public G2NDiscountStateTypeVO State { get; set; }
        public G2NDiscountTypeVO Type { get; set; }

        public G2NDiscountVO()
        {
        }

        public G2NDiscountVO(Guid id)
        {
            Id = id;
        }

        public System.Collections.Generic.List<Tuple<Guid, string>> DistributorInstitutionCodesToAdd { get; set; }
    }
}
