using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate;

public class OrgUnitDao : HibernateDao<OrgUnit>, IOrgUnitDao
{
    /// <summary>
    /// Finds the OrgUnitTrees in which the given orgunit is the child.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="date">The date.</param>
    /// <param name="activeonly">if set to <c>true</c> [activeonly].</param>
    public IList<OrgUnitTree> FindParents(Guid id, DateTime? date = null, bool activeonly = false)
    {
        // Without activeonly, deleted and out-of-date tree links are returned too.
        ICriteria sc = this.DoGetSession(true).CreateCriteria<OrgUnitTree>();
        
        sc.Add(Restrictions.Where<OrgUnitTree>(x => x.Child.Id == id));

        if (activeonly)
        {
            sc.Add(Restrictions.Eq("Flag", ObjectState.Active));
            // date.Value throws when activeonly is true and no date is given, so callers must pass
            // one. A null ValidFrom or ValidTo counts as open-ended.
            sc.Add(Restrictions.Where<OrgUnitTree>(x => (x.ValidFrom <= date.Value || x.ValidFrom == null) && (x.ValidTo >= date.Value || x.ValidTo == null)));
        }

        return sc.List<OrgUnitTree>();
    }

    /// <summary>
    /// Gets the OrgUnitTrees in which the given orgunit is the parent
    /// </summary>
    /// <param name="id">The id. Id of orgunit</param>
    /// <returns>
    /// list of OrgUnitTrees from OrgUnit
    /// </returns>
    public IList<OrgUnitTree> GetChild(Guid id, DateTime? date = null, bool activeonly = false)
    {
        ICriteria sc = this.DoGetSession(true).CreateCriteria<OrgUnitTree>();

        if(activeonly)
        {
            sc.Add(Restrictions.Eq("Flag", ObjectState.Active));
            sc.Add(Restrictions.Where<OrgUnitTree>(x => (x.ValidFrom <= date.Value || x.ValidFrom == null) && (x.ValidTo >= date.Value || x.ValidTo == null)));
        }

        sc.Add(Restrictions.Where<OrgUnitTree>(x => x.Parent.Id == id));


        return sc.List<OrgUnitTree>();

    }


    /// <summary>
    /// Returns a subquery of the parent ids of the given unit, for use with Subqueries.PropertyIn;
    /// only links not marked deleted count, with no validity check.
    /// </summary>
    public static DetachedCriteria GetTreeParentCriteria(Guid id)
    {
        DetachedCriteria dc = DetachedCriteria.For<OrgUnitTree>();

        dc.Add(Restrictions.Eq("Flag", ObjectState.Active));

        dc.Add(Restrictions.Where<OrgUnitTree>(x => x.Child.Id == id));
        
        dc.SetProjection(Projections.Property<OrgUnitTree>(x => x.Parent.Id));

        return dc;
    }


    /// <summary>
    /// Loads every live, currently valid tree link in one query so the whole hierarchy can be built
    /// in memory.
    /// </summary>
    public IList<OrgUnitTree> GetCompleteOrgUnitStructure()
    {
        ICriteria sc = this.DoGetSession(true).CreateCriteria<OrgUnitTree>();

        sc.AddActiveFlag();
        sc.AddValidityFilter();

        return sc.List<OrgUnitTree>();
    }
}
