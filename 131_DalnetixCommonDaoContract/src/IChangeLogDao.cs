/*
 * Lists ChangeLog entries for one record, keyed by an int table id plus a record Guid.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IChangeLogDao : IDao<ChangeLog>
    {
        IList<ChangeLog> ListChangesForObject(int tableId, Guid recordId);
    }
}
