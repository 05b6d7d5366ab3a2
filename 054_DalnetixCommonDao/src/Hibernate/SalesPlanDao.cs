/*
 * Reads active sales plans for one institution and one period through criteria queries, and the
 * second method also narrows the result to one plan type. Each Add call is combined with the
 * earlier ones by AND, so a plan must match every given id.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using Spring.Data.NHibernate.Generic.Support;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class SalesPlanDao : HibernateDao<SalesPlan>, ISalesPlanDao
    {
        public IList<SalesPlan> FindByDateAndInstitutionId(Guid period, Guid idInst)
        {
            ICriteria c = this.DoGetSession(true).CreateCriteria<SalesPlan>();
            // Plans whose flag is not Active are excluded, so inactive plans never appear, even
            // when their ids match.
            c.Add(Restrictions.Where<SalesPlan>(x => x.Flag == Core.Domain.ObjectState.Active));
            c.Add(Restrictions.Where<SalesPlan>(x => x.Institution.Id == idInst));
            c.Add(Restrictions.Where<SalesPlan>(x => x.Period.Id == period));
            return c.List<SalesPlan>();
        }

        public IList<SalesPlan> FindByDateInstitutionIdPlanType(Guid period, Guid idInst, Guid typeId)
        {
            ICriteria c = this.DoGetSession(true).CreateCriteria<SalesPlan>();
            c.Add(Restrictions.Where<SalesPlan>(x => x.Flag == Core.Domain.ObjectState.Active));
            c.Add(Restrictions.Where<SalesPlan>(x => x.Institution.Id == idInst));
            c.Add(Restrictions.Where<SalesPlan>(x => x.Period.Id == period));
            // This is the only restriction that differs from FindByDateAndInstitutionId.
            c.Add(Restrictions.Where<SalesPlan>(x => x.Type.Id == typeId));
            return c.List<SalesPlan>();
        }
    }
}
