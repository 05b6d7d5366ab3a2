/*
 * Loads the StateRight rows of one state with an NHibernate criteria query on the session from
 * DoGetSession(true).
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.StateMachine.Dao.Contract;
using Dalnetix.StateMachine.Domain;
using NHibernate.Criterion;
using Restrictions = NHibernate.Criterion.Restrictions;

namespace Dalnetix.StateMachine.Dao.Hibernate
{

    /// <summary>
    /// Állapot DAO
    /// </summary>
    public class StateRightDao : HibernateDao<StateRight>, IStateRightDao
    {
        /// <summary>
        /// Visszaadja egy állapothoz tartozó DAO-kat
        /// </summary>
        /// <param name="stateid">Az állapot azonosítója</param>
        /// <returns>Az állapot hozzáférései</returns>
        public IList<StateRight> GetRights(Guid stateid)
        {
            var crit = DoGetSession(true).CreateCriteria<StateRight>();
            // Only rows whose Flag is Active are returned, so inactive rights never reach the
            // caller.
            crit.Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
            // Filters on the Id of the referenced State. An id with no rows gives an empty list.
            crit.Add(NHibernate.Criterion.Restrictions.Where<StateRight>(x => x.State.Id == stateid));
            return crit.List<StateRight>();
        }
    }
}
