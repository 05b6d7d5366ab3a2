/*
 * Looks up active user-type group assignments for one user type and org unit, in a read-only
 * transaction.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate;

public class OrgUnitUsertypeGroupDao : HibernateDao<OrgUnitUserTypeGroup>, IOrgUnitUserTypeGroupDao
{
    /// <summary>
    /// Gets the groups for the user type and orgunit.
    /// </summary>
    /// <param name="usertype">The usertype.</param>
    /// <param name="orgunit">The orgunit.</param>
    [Spring.Transaction.Interceptor.Transaction(ReadOnly = true)]
    public IList<OrgUnitUserTypeGroup> GetGroups(Guid usertype, Guid orgunit)
    {
        // The org-unit condition is an OR, so assignments with a null OrgUnit apply to every org
        // unit and come back next to those bound to the given unit. No ordering is applied.
        return DoGetSession(true).CreateCriteria<OrgUnitUserTypeGroup>()
        .Add(Restrictions.Where<OrgUnitUserTypeGroup>(x => x.Type.Id == usertype))
        .Add(Restrictions.Where<OrgUnitUserTypeGroup>(x => x.OrgUnit.Id == orgunit || x.OrgUnit == null))
        .Add(Restrictions.Where<OrgUnitUserTypeGroup>(x => x.Flag == ObjectState.Active))
        .List<OrgUnitUserTypeGroup>();
    }
}
