using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dao;
using NHibernate;
using NHibernate.Criterion;


namespace Dalnetix.Contract.Dao.Hibernate
{
    /// <summary>
    /// Data Access Object class for CoField
    /// </summary>
    public class CoFieldDao : HibernateDao<CoField>, ICoFieldDao
    {

        /// <summary>
        /// Waits a list of guids and returns list of domain entities
        /// </summary>
        /// <param name="ids">Array of guids</param>
        /// <returns>List of domain entities</returns>
        public IList<CoField> ListFieldsIn(params Guid[] ids)
        {
            // An empty ids array gives an empty IN list, and how that is handled rests on
            // NHibernate and the database.
            return DoGetSession(true).CreateCriteria<CoField>()
                                    .AddActiveFlag()
                                    .Add(Restrictions.Where<CoField>(x => x.Id.IsIn(ids)))
                                    .List<CoField>();
        }

        /// <summary>
        /// Find CoField by key
        /// </summary>
        /// <param name="key">key of CoField</param>
        /// <returns>found CoField or null</returns>
        public CoField Find(string key)
        {
            // If several active fields share a key, the first row the database returns wins, since
            // no order is set.
            return DoGetSession(true).CreateCriteria<CoField>()
                .AddActiveFlag()
                .Add(Restrictions.Where<CoField>(cf => cf.Key == key))
                .List<CoField>().FirstOrDefault();
        }
    }
}
