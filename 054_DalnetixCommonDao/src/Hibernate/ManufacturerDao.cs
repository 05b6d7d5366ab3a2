/*
 * Searches active manufacturers by case-insensitive pattern on name and, when they are given, on
 * street and city.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class ManufacturerDao : HibernateDao<Manufacturer>, IManufacturerDao
    {
        [Transaction(ReadOnly = true)]
        public IList<Manufacturer> Search(string name, string street, string city, bool exactSearch)
        {
            // exactSearch switches every pattern between whole-value and substring matching, and
            // case is ignored either way. Example: the name "med" matches "Biomed" only when
            // exactSearch is false, while "MED" matches "med" in both modes.
            ICriteria newcriteria = DoGetSession(true).
                CreateCriteria<Manufacturer>().
                Add(Restrictions.InsensitiveLike("Name", name, exactSearch ? MatchMode.Exact : MatchMode.Anywhere))
                .Add(Restrictions.Where<Manufacturer>(x => x.Flag == ObjectState.Active));

            // A null or empty street or city adds no condition, but the name condition is always
            // added.
            if (!String.IsNullOrEmpty(street))
            {
                newcriteria.Add(Restrictions.InsensitiveLike("Line1", street, exactSearch ? MatchMode.Exact : MatchMode.Anywhere));
            }
            if (!String.IsNullOrEmpty(city))
            {
                newcriteria.Add(Restrictions.InsensitiveLike("City", city, exactSearch ? MatchMode.Exact : MatchMode.Anywhere));
            }
            return newcriteria.List<Manufacturer>();
        }
    }
}
