/*
 * Data access for EdEntryCostCenter rows, adding SearchByEntry, which returns the rows for one
 * entry id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract
{
    public interface IEdEntryCostCenterDao : IDao<EdEntryCostCenter>
    {
        IList<EdEntryCostCenter> SearchByEntry(Guid entryId);
    }
}
