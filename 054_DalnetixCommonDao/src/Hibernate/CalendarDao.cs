/*
 * Reads active Calendar day rows either by exact date or by an inclusive date range.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class CalendarDao : HibernateDao<Calendar>, ICalendarDao
    {
        /// <summary>
        /// Vrat den dle data
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public Calendar FindByDate(DateTime date)
        {
            var criteria = DoGetSession().CreateCriteria<Calendar>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            // Matches the stored Date exactly, time of day included.
            criteria.Add(Restrictions.Where<Calendar>(x => x.Date == date));

            // UniqueResult returns null when no day matches and throws when more than one active
            // row has this date.
            return criteria.UniqueResult<Calendar>();
        }

        public IList<Calendar> FindByDateRange(DateTime from, DateTime to)
        {
            var criteria = DoGetSession().CreateCriteria<Calendar>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            // Both ends are inclusive; a from later than to returns an empty list.
            criteria.Add(Restrictions.Where<Calendar>(x => x.Date >= from && x.Date <= to));

            return criteria.List<Calendar>();
        }
    }
}
