using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.StateMachine.Dao.Contract;
using Dalnetix.StateMachine.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.StateMachine.Dao.Hibernate
{

    /// <summary>
    /// StateShift DAO
    /// </summary>
    public class StateShiftDao : HibernateDao<StateShift>, IStateShiftDao
    {
        /// <summary>
        /// Visszaadja az első kezdő állapotátmenetet.
        /// </summary>
        /// <param name="states">Az aktív munkafolyamatban részt vevő összes dramerex_type-ok Id-ja.</param>
        /// <returns>Az első <see cref="StateShift"/>.</returns>
        public StateShift GetStartState(IList<Guid> states)
        {
            // The start shift is the one with no source state whose target is among the given
            // states.
            ICriteria sc = DoGetSession(true).CreateCriteria<StateShift>();
            sc.Add(Restrictions.On<StateShift>(x => x.StateTo.Id).IsIn(states.ToArray()));
            sc.Add(NHibernate.Criterion.Restrictions.Where<StateShift>(x => x.StateFrom == null));

            // Throws when no start shift matches; with several matches the first one the database
            // returns is taken, as the query has no ordering.
            return sc.List<StateShift>()[0];
        }

        /// <summary>
        /// Lekérdezi az aktív munkafolyamathoz tartozó <see cref="StateShift"/>-eket.
        /// </summary>
        /// <param name="key">A munkafolyamat kulcsa.</param>
        /// <returns>Az összes <see cref="StateShift"/>, melyek részei a munkafolyamatnak.</returns>
        public IList<StateShift> GetStateModel(string key)
        {
            // Subquery for getting the ids of dramerex_types of the current workflow.
            DetachedCriteria idShiftsOfWorkflow = DetachedCriteria.For<DramerexType>();
            // Only Normal-flagged states of the workflow group count; shifts into inactive states
            // are left out.
            idShiftsOfWorkflow.Add(Restrictions.Eq("Flag", ObjectState.Active));
            idShiftsOfWorkflow.CreateCriteria("DramerexTypeGroup")
                .Add(NHibernate.Criterion.Restrictions.Where<DramerexTypeGroup>(x => x.Key == key));
            idShiftsOfWorkflow.SetProjection(NHibernate.Criterion.Projections.Property<DramerexType>(x => x.Id));

            // Query for getting the A munkafolyamat összes "tranzíciója"
            ICriteria sc = DoGetSession(true).CreateCriteria<StateShift>();
            // Query for getting the A munkafolyamat összes "tranzíciója" based on the subquery.
            sc.Add(Subqueries.PropertyIn("StateTo", idShiftsOfWorkflow));

            sc.AddActiveFlag();

            return sc.List<StateShift>();
        }
    }
}
