/*
 * Adds lookups of one Calendar by date and of a list over a from/to range.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICalendarDao : IDao<Calendar>
    {
        Calendar FindByDate(DateTime date);
        IList<Calendar> FindByDateRange(DateTime from, DateTime to);
    }

}
