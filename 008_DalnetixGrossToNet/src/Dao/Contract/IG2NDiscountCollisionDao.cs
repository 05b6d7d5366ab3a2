/*
 * DAO contract for G2NDiscountCollision that adds a lookup by a list of discount item IDs.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Contract
{
    public interface IG2NDiscountCollisionDao : IDao<G2NDiscountCollision>
    {
        IList<G2NDiscountCollision> ListForItems(IList<Guid> discItemsIds);
    }
}
