/*
 * Queries an owner's expense diaries through NHibernate criteria and LINQ.
 * GetDiariesToSetToNewStatus runs two queries per call: one on the diary's own status and period
 * dates, and one joined through its reopen records. It then merges the two by Id into one list.
 * GetPrevDiary and FindDiaryForDate each pick a single diary by period start order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Domain;
using Dalnetix.ExpenseDiary.Dao.Contract.ET;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate
{
    public class ExpenseDiaryDao : HibernateDao<Contract.Domain.ExpenseDiary>, Contract.IExpenseDiaryDao
    {
        /// <summary>
        /// Returns the owner's active diaries that should move to newStatus as of date. Only
        /// Open and Completed are handled; any other status throws. userid and
        /// allowChangeByOtherUser are not read here.
        /// </summary>
        public IList<Contract.Domain.ExpenseDiary> GetDiariesToSetToNewStatus(EdStatusTypes newStatus, Guid userid, Guid ownerid, DateTime date, bool allowChangeByOtherUser = false)
        {
            var criteria = DoGetSession(true).CreateCriteria<Contract.Domain.ExpenseDiary>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.Add(Restrictions.Where<Contract.Domain.ExpenseDiary>(x => x.Owner.Id == ownerid));
            criteria.CreateAlias("Period", "Period");

            // The inner join through DiaryReopens returns only diaries with at least one reopen,
            // once per matching reopen row.
            var criteriaReopens = DoGetSession(true).CreateCriteria<Contract.Domain.ExpenseDiary>();
            criteriaReopens.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteriaReopens.Add(Restrictions.Where<Contract.Domain.ExpenseDiary>(x => x.Owner.Id == ownerid));
            criteriaReopens.CreateAlias("DiaryReopens", "DiaryReopens");
            criteriaReopens.CreateAlias("Period", "Period");

            IList<Contract.Domain.ExpenseDiary> result;
            IEnumerator<Contract.Domain.ExpenseDiary> reopensEnumerator;

            switch (newStatus)
            {

                // Open takes Reopened diaries whose period covers date, plus Completed or Reopened
                // diaries with a reopen running past date.
                case EdStatusTypes.Open:
                    criteria.Add(Restrictions.Where<Contract.Domain.ExpenseDiary>(x => x.Status == EdStatusTypes.Reopened));
                    criteria.Add(Restrictions.Where<Contract.Domain.ExpenseDiary>(x => x.Period.DateStart <= date && x.Period.DateClose >= date));
                    result = criteria.List<Contract.Domain.ExpenseDiary>();

                    criteriaReopens.Add(Restrictions.Where<Contract.Domain.ExpenseDiary>(x =>
                    x.Status == EdStatusTypes.Completed
                    || x.Status == EdStatusTypes.Reopened));
                    // Strictly greater: a reopen ending exactly on date is not added here, while
                    // the Completed branch treats ReopenedTo equal to date as still open.
                    criteriaReopens.Add(Restrictions.Gt("DiaryReopens.ReopenedTo", date));
                    reopensEnumerator = criteriaReopens.List<Contract.Domain.ExpenseDiary>().GetEnumerator();
                    while (reopensEnumerator.MoveNext())
                    {
                        var diary = reopensEnumerator.Current;
                        // Checking against the growing result keeps each diary once: two reopen
                        // rows for diary A give A twice, the first is added and the second is
                        // skipped.
                        var dbThatDiary = result.FirstOrDefault(x => x.Id == diary.Id);
                        if (dbThatDiary == null)
                        {
                            result.Add(diary);
                        }
                    }
                    return result;
                // Completed takes Open or Reopened diaries whose period closed before date, oldest
                // first, minus those with a reopen reaching date.
                case EdStatusTypes.Completed:
                    criteria.Add(Restrictions.Where<Contract.Domain.ExpenseDiary>(x => x.Status == EdStatusTypes.Reopened || x.Status == EdStatusTypes.Open));
                    criteria.Add(Restrictions.Where<Contract.Domain.ExpenseDiary>(x => x.Period.DateClose < date));
                    criteria.AddOrder(new Order("Period.DateStart", true));
                    result = criteria.List<Contract.Domain.ExpenseDiary>();

                    // No status or date filter here; this list only supplies Ids, and the test
                    // uses the reopens of the entity already in result.
                    criteriaReopens.AddOrder(new Order("Period.DateStart", true));
                    reopensEnumerator = criteriaReopens.List<Contract.Domain.ExpenseDiary>().GetEnumerator();
                    while (reopensEnumerator.MoveNext())
                    {
                        var diary = reopensEnumerator.Current;
                        var dbThatDiary = result.FirstOrDefault(x => x.Id == diary.Id);
                        if (dbThatDiary != null)
                        {
                            // Example: date 15 May, period closed 30 April, reopen to 20 May gives
                            // a removal.
                            if (dbThatDiary.DiaryReopens.Any(x => x.ReopenedTo >= date))
                            {
                                //It is open
                                result.Remove(dbThatDiary);
                            }
                        }
                    }
                    return result;
            }

            throw new ArgumentOutOfRangeException(nameof(newStatus));
        }

        /// <summary>
        /// Loads the owner's diaries newest start first, finds diaryid and returns the next entry,
        /// the one starting just before. For Mar, Feb, Jan it gives Jan for Feb. It returns null if
        /// diaryid is absent or the oldest.
        /// </summary>
        public Contract.Domain.ExpenseDiary GetPrevDiary(Guid diaryid, Guid ownerid)
        {
            var criteria = DoGetSession(true).CreateCriteria<Contract.Domain.ExpenseDiary>();
            criteria.AddActiveFlag();
            criteria.Add(Restrictions.Where<Contract.Domain.ExpenseDiary>(x => x.Owner.Id == ownerid));
            criteria.CreateAlias("Period", "Period");
            criteria.AddOrder(new Order("Period.DateStart", false));
            var result = criteria.List<Contract.Domain.ExpenseDiary>().ToArray();
            for (int i = 0; i < result.Length; i++)
            {
                if (result[i].Id == diaryid)
                {
                    if (i + 1 >= result.Length)
                    {
                        return null;
                    }
                    return result[i + 1];
                }
            }
            return null;
        }

        /// <summary>
        /// The period must have started and be active. With includeEditable it must also be
        /// unclosed or reopened up to date, otherwise not past DateEnd. The latest-starting match
        /// wins, or null.
        /// </summary>
        public Contract.Domain.ExpenseDiary FindDiaryForDate(Guid ownerId, DateTime date, bool includeEditable)
        {
            var diaries = GetActive()
                .Where(d => d.Owner.Id == ownerId &&
                            d.Period.DateStart <= date &&
                            d.Period.Flag == ObjectState.Active);

            if (includeEditable)
            {
                diaries = diaries.Where(d => d.Period.DateClose >= date ||
                                             d.DiaryReopens.Any(r => r.ReopenedTo >= date));
            }
            else
            {
                diaries = diaries.Where(d => d.Period.DateEnd >= date);
            }

            return diaries.OrderByDescending(d => d.Period.DateStart).FirstOrDefault();
        }
    }
}
