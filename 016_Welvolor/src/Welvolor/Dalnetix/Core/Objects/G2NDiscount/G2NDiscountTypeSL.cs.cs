/*
 * Static list of G2N discount types that adds a lookup of the types assigned to a user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects.G2NDiscount;

public class G2NDiscountTypeSL : DramerexTypeSL<G2NDiscountTypeVO>
{
    public static List<G2NDiscountTypeVO> GetTypesForUser(UserVO pUser)
    {
        // Today is passed as both dates of the lookup; Cast throws InvalidCastException if any
        // returned item is not a G2NDiscountTypeVO.
        return TypeAssignmentBO.GetAssignedTypesByUserAndKey(pUser, TypeVO.TypeGroup.G2NDiscountType, DateTime.Today, DateTime.Today)
            .Cast<G2NDiscountTypeVO>().ToList();
    }
}
