/*
 * Looks up active contract notes for a contract, optionally narrowed to one state, using criteria
 * queries on the generic HibernateDao base.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;

using NHibernate.Criterion;
using Dalnetix.Contract.Domain;
using Dalnetix.Contract.Dao.Contract;
using NHibernate;

namespace Dalnetix.Contract.Dao.Hibernate
{
    public class ContractNoteDao : HibernateDao<ContractNote>, IContractNoteDao
    {
        public IList<ContractNote> FindByContract(Guid contractId)
        {
            // Returns all active notes of the contract in any state.
            var crit = DoGetSession().CreateCriteria<ContractNote>().AddActiveFlag();
            crit.Add(Restrictions.Where<ContractNote>(x => x.Contract.Id == contractId));

            return crit.List<ContractNote>();
        }

        public IList<ContractNote> FindByContractAndState(Guid contractId, Guid stateId)
        {
            // Both conditions are ANDed, so only active notes of that contract recorded in the
            // given state come back.
            var crit = DoGetSession().CreateCriteria<ContractNote>().AddActiveFlag();
            crit.Add(Restrictions.Where<ContractNote>(x => x.Contract.Id == contractId));
            crit.Add(Restrictions.Where<ContractNote>(x => x.State.Id == stateId));
            return crit.List<ContractNote>();
        }
    }
}
