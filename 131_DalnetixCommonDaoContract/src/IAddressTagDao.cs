/*
 * Extends IDao<AddressTag> with a listing of AddressTag rows for one entity id.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IAddressTagDao : IDao<AddressTag>
    {
        IList<AddressTag> GetAddressTags(Guid entityId);
    }
}
