/*
 * Looks up the one active cycle plan template for a period id with an NHibernate criteria query;
 * UniqueResult gives null when nothing matches and throws when several rows match.
 */
using Dalnetix.CyclePlan.Dao.Contract;
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Criterion;

namespace Dalnetix.CyclePlan.Dao;

public class CyclePlanTemplateDao : HibernateDao<CyclePlanTemplate>, ICyclePlanTemplateDao
{
    public CyclePlanTemplate FindByPeriod(Guid period)
    {
        var ctr = DoGetSession(true).CreateCriteria<CyclePlanTemplate>();
        ctr.Add(Restrictions.Eq("Flag", ObjectState.Active));
        ctr.Add(Restrictions.Eq("Period.Id", period));

        return ctr.UniqueResult<CyclePlanTemplate>();
    }
}
