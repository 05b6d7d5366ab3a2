using System.Collections.Generic;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using NHibernate.Criterion;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using NHibernate;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class DramerexTypeDao : Dalnetix.Core.Dao.Hibernate.HibernateDao<DramerexType>, IDramerexTypeDao
    {
        #region IDramerexTypeDao Members

        /// <summary>
        /// Lists undeleted types whose group has the given key. The subcriteria joins DramerexTypeGroup,
        /// so types without a group never match.
        /// </summary>
        public IList<DramerexType> FindByGroupKey(string key)
        {
            var criteria = DoGetSession().CreateCriteria<DramerexType>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            ICriteria subcriteria = criteria.CreateCriteria("DramerexTypeGroup");
            subcriteria.Add(Restrictions.Where<DramerexTypeGroup>(x => x.Key == key));
            return criteria.List<DramerexType>();
        }

        /// <summary>
        /// Vratit typ podle klice
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public DramerexType FindByKey(string key)
        {
            var criteria = DoGetSession().CreateCriteria<DramerexType>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.Add(Restrictions.Eq("Key", key));

            var list = criteria.List<DramerexType>();
            return list == null || list.Count == 0 ? null : list[0];
        }
        #endregion
    }
}
