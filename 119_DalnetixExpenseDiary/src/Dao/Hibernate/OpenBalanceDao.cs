/*
 * Looks up the active OpenBalance of one diary. UniqueResult gives null when there is none and
 * throws NonUniqueResultException when more than one active row matches.
 */
using System;
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate {
    public class OpenBalanceDao : HibernateDao<Contract.Domain.OpenBalance>, Contract.IOpenBalanceDao
    {
        public Contract.Domain.OpenBalance SearchBalance(Guid diaryid)
        {
            var criteria = DoGetSession(true).CreateCriteria<Contract.Domain.OpenBalance>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.Add(Restrictions.Where<Contract.Domain.OpenBalance>(c => c.Diary.Id == diaryid));
            return criteria.UniqueResult<Contract.Domain.OpenBalance>();
        }
    }
}
