/*
 * Looks up expense periods by date: the period containing a date, the periods a user can still
 * work in, and the most recent periods that have diaries. The lookups are criteria queries on the
 * base DAO's session restricted to active rows, and SearchPeriods merges two queries and sorts the
 * union by start date in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate
{
    public class EdPeriodDao : HibernateDao<EdPeriod>, IEdPeriodDao
    {
        public EdPeriod FindPeriod(System.Guid userId, System.DateTime date)
        {
            // The result of GetActive(false) is filtered in memory, returning the first active
            // period whose start-to-end range includes date, or null if there is none.
            return base.GetActive(false).FirstOrDefault(x => x.DateEnd >= date && x.DateStart <= date);
        }

        public IList<EdPeriod> SearchPeriods(System.Guid userid, DateTime date, bool actualonly)
        {
            ICriteria ret = DoGetSession().CreateCriteria<EdPeriod>();

            ret.AddActiveFlag();

            IList<EdPeriod> retlist;

            // With actualonly, a period qualifies when date lies between DateStart and DateEnd.
            // Otherwise DateClose replaces DateEnd as the upper bound, and periods reopened for
            // this user are added.
            if (actualonly)
            {
                ret.Add(Restrictions.Where<EdPeriod>(x => x.DateEnd >= date && x.DateStart <= date));

                retlist = ret.List<EdPeriod>();
            }
            else
            {
                ret.Add(Restrictions.Where<EdPeriod>(x => x.DateClose >= date && x.DateStart <= date));

                retlist = ret.List<EdPeriod>();

                // The second query finds periods with a diary owned by userid whose reopen lasts
                // until at least date. A period already in retlist is skipped, so each Id appears
                // once.
                ICriteria retclosed = DoGetSession().CreateCriteria<EdPeriod>();

                retclosed.AddActiveFlag();

                ICriteria diaries = retclosed.CreateCriteria("Diaries");

                diaries.Add(Restrictions.Where<Contract.Domain.ExpenseDiary>(x => x.Owner.Id == userid));

                ICriteria reopen = diaries.CreateCriteria("DiaryReopens");

                reopen.Add(Restrictions.Where<DiaryReopen>(x => x.ReopenedTo >= date));

                foreach (EdPeriod edPeriod in retclosed.List<EdPeriod>())
                {
                    if (retlist.FirstOrDefault(x => x.Id == edPeriod.Id) == null)
                        retlist.Add(edPeriod);
                }
            }

            return retlist.OrderBy(x => x.DateStart).ToList();
        }

        public IList<EdPeriod> SearchRecentPeriods(Guid? userid, DateTime date, int count = 5)
        {
            ICriteria ret = DoGetSession().CreateCriteria<EdPeriod>();

            ret.Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));

            ret.Add(Restrictions.Where<EdPeriod>(x => x.DateStart <= date));

            // Only periods with a diary are taken, so periods without any diary never appear, even
            // when userid is null.
            DetachedCriteria withDiary = DetachedCriteria.For<EdPeriod>().SetProjection(Projections.Id());
            DetachedCriteria diary = withDiary.CreateCriteria("Diaries");

            if (userid != null)
            {
                diary.Add(Restrictions.Where<Contract.Domain.ExpenseDiary>(x => x.Owner.Id == userid));
            }

            ret.Add(Subqueries.PropertyIn("Id", withDiary));

            // Newest start comes first and the list is capped at count, so a count of 5 returns up
            // to the five latest periods starting on or before date.
            ret.AddOrder(Order.Desc("DateStart"));

            ret.SetMaxResults(count);
            ret.SetFetchSize(count);

            return ret.List<EdPeriod>().ToList();
        }
    }
}
