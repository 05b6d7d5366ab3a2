/*
 * Extends IDao<ChangeLogColumn> with an enumeration of the columns recorded for one change log id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IChangeLogColumnDao : IDao<ChangeLogColumn>
    {
        IEnumerable<ChangeLogColumn> List(Guid chageLogId);
    }
}
