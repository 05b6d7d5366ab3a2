/*
 * Finds active links between expense entries and tracking entries for one exact tracking date,
 * optionally narrowed to a single expense entry and to a set of cars.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate
{
    public class EdEntryTrackingEntryDao : HibernateDao<EdEntryTrackingEntry>, IEdEntryTrackingEntryDao
    {      
        public IList<EdEntryTrackingEntry> SearchEntry(System.DateTime date, System.Guid? edentry, List<System.Guid> cars = null)
        {
            ICriteria ret = DoGetSession().CreateCriteria<EdEntryTrackingEntry>();

            ret.Add(Restrictions.Where<EdEntryTrackingEntry>(x => x.Flag == Core.Domain.ObjectState.Active));

            if(cars != null)
                ret.Add(Restrictions.Where<EdEntryTrackingEntry>(x => x.Car.Id.IsIn(cars)));

            if (edentry != null)
                ret.Add(Restrictions.Where<EdEntryTrackingEntry>(x => x.EdEntry.Id == edentry.Value));

            // The date restriction sits two joins away, on TrackingValue and then TrackingEntry,
            // and tests equality, so a date with a time part matches only entries stored with that
            // exact time.
            ret.CreateCriteria("TrackingValue").CreateCriteria("TrackingEntry").Add(Restrictions.Where<Dalnetix.TrackingDiary.Dao.Contract.Domain.TrackingEntry>(x => x.Date == date));

            return ret.List<EdEntryTrackingEntry>();
        }
    }
}
