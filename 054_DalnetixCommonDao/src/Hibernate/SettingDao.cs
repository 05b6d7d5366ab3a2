/*
 * Reads active settings, optionally only those of one owner, whose Key matches any of the allowed
 * key patterns. Each pattern becomes a QueryHelper.Like criterion, and the criteria are joined
 * with OR.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao;
using Spring.Transaction.Interceptor;
using NHibernate;
using NHibernate.Criterion;
using System.Collections;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class SettingDao : HibernateDao<Setting>, ISettingDao
    {
        [Transaction(ReadOnly=true)]
        public IList<Setting> GetByKey(Guid? owner, IList<string> allowedKeys,string collate=null)
        {
            ICriteria crit = this.DoGetSession(true).CreateCriteria<Setting>();
            crit.Add(Restrictions.Eq("Flag", ObjectState.Active));
            // A null owner adds no owner filter, so settings of every owner are returned.
            if (owner != null)
                crit.Add(Restrictions.Where<Setting>(x => x.Owner == owner));

            AbstractCriterion abc = null;
            // allowedKeys must not be null, because the foreach would throw.
            foreach (string k in allowedKeys)
            {
                // Each key is matched with MatchMode.Anywhere, and the optional collate value is
                // passed on unchanged.
                var x=QueryHelper.Like(new List<string>() { "Key" }, k, NHibernate.Criterion.MatchMode.Anywhere,collate);
                if (abc == null)
                    abc = x;
                else
                    abc = abc | x;
            }
            // If allowedKeys is empty, abc stays null and no key criterion is added here.
            if (abc != null)
                crit.Add(abc);
            return crit.List<Setting>();
        }
    }
}
