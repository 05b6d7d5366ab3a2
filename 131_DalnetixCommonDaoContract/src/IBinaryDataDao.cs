/*
 * Extends IDao<BinaryData> with a batch fetch of BinaryData rows for a list of ids.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IBinaryDataDao : IDao<BinaryData>
    {
        IList<BinaryData> SearchByIds(IList<Guid> ids);
    }
}
