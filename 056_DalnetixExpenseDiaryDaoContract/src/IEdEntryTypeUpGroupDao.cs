/*
 * Data access for EdEntryTypeUpGroup. Search takes a groupTypeId and an allowedGroups list that
 * defaults to null.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract
{
    public interface IEdEntryTypeUpGroupDao : IDao<EdEntryTypeUpGroup>
    {
        IList<EdEntryTypeUpGroup> Search(Guid groupTypeId, List<Guid> allowedGroups = null);
    }
}
