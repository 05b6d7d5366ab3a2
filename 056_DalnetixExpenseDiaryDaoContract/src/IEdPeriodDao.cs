/*
 * Period lookups by user and date. FindPeriod returns one EdPeriod, and SearchPeriods returns a
 * list with actualOnly true by default. SearchRecentPeriods takes a nullable user and a count that
 * defaults to 5.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract
{
    public interface IEdPeriodDao : IDao<EdPeriod>
    {
        EdPeriod FindPeriod(Guid userId, DateTime date);
        IList<EdPeriod> SearchPeriods(Guid userId, DateTime date, bool actualOnly = true);
        IList<EdPeriod> SearchRecentPeriods(Guid? userId, DateTime date, int count = 5);
    }
}
