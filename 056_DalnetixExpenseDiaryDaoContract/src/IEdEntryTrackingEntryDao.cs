/*
 * Data access for EdEntryTrackingEntry. SearchEntry takes a date, a nullable edentry Guid and a
 * car id list that defaults to null.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract
{
    public interface IEdEntryTrackingEntryDao : IDao<EdEntryTrackingEntry>
    {
        IList<EdEntryTrackingEntry> SearchEntry(DateTime date, Guid? edentry, List<Guid> cars = null);
    }
}
