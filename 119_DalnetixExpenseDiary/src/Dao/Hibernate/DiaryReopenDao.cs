/*
 * Answers how far a tracking diary has been reopened, by taking the latest ReopenedTo among its
 * DiaryReopen rows that pass AddActiveFlag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using NHibernate.Criterion;
using Dalnetix.TrackingDiary.Dao.Contract;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate
{
  public class DiaryReopenDao : HibernateDao<DiaryReopen>, IDiaryReopenDao
  {
    public DateTime? GetReopenedTo(Guid trackingDiaryId)
    {
      var qe = DoGetSession().CreateCriteria<DiaryReopen>()
        .AddActiveFlag()
        .Add(Restrictions.Where<DiaryReopen>(x => x.TrackingDiary == trackingDiaryId))
        .List<DiaryReopen>();

      // No matching rows means the diary was never reopened, so null is returned before Max ever
      // sees an empty list.
      if (!qe.Any())
        return null;

      return qe.Max(x => x.ReopenedTo);
    }
  }
}
