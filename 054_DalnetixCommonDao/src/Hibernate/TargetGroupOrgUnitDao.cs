/*
 * Returns the active target-group links whose org unit id is in the given list. It joins the OUnit
 * association through a subcriteria and collapses repeated root entities into one.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class TargetGroupOrgUnitDao:HibernateDao<TargetGroupOrgUnit>,ITargetGroupOrgUnitDao
    {
        public IList<TargetGroupOrgUnit> GetTargetGroupsByOU(List<Guid> ounits)
        {
            ICriteria crit = this.DoGetSession(true).CreateCriteria<TargetGroupOrgUnit>();
            crit.Add(NHibernate.Criterion.Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));

            // The subcriteria joins the OUnit association, so the Id restriction applies to the
            // org unit and not to the link row.
            ICriteria ou = crit.CreateCriteria("OUnit");
            // ounits must not be null, because ToArray is called on it.
            ou.Add(NHibernate.Criterion.Restrictions.In("Id", ounits.ToArray()));

            // DistinctRootEntity removes repeated TargetGroupOrgUnit instances from the fetched
            // list, so each link is returned at most once.
            crit.SetResultTransformer(NHibernate.Transform.Transformers.DistinctRootEntity);
            return crit.List<TargetGroupOrgUnit>();
        }

    }
}
