/*
 * Lists active currencies whose primary period has not ended and whose secondary period has begun,
 * as of today.
 */
using System;
using System.Collections.Generic;

using NHibernate;
using NHibernate.Criterion;

using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class CurrencyDao : HibernateDao<Currency>, ICurrencyDao
    {
        public IList<Currency> FindActualCurrency()
        {
            ICriteria criteria = DoGetSession().CreateCriteria<Currency>().Add(Restrictions.Eq("Flag", ObjectState.Active));
            // DateTime.Today is midnight local time, so a PrimaryTo of yesterday excludes a
            // currency while a PrimaryTo of today keeps it. Null bounds always pass.
            DateTime date = DateTime.Today;
            criteria.Add(Restrictions.Where<Currency>(x => x.PrimaryTo == null || x.PrimaryTo >= date));
            criteria.Add(Restrictions.Where<Currency>(x => x.SecondaryFrom == null || x.SecondaryFrom <= date));
            return criteria.List<Currency>();
        }
    }
}
