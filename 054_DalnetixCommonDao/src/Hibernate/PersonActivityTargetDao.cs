/*
 * Builds a detached subquery that projects the activity ids of active person-activity targets,
 * optionally narrowed to one person and to name search terms, for callers to embed in another
 * query.
 */
using System;
using System.Collections.Generic;
using NHibernate.Criterion;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate;

public class PersonActivityTargetDao : HibernateDao<PersonActivityTarget>, IPersonActivityTargetDao
{

    /// <summary>
    /// Gets the person activity target sub query.
    /// </summary>
    /// <param name="targetid">The targetid.</param>
    /// <param name="search">The search - for select lists that should filter for "initially displayed item".</param>
    /// <param name="collate">The collation.</param>
    public static object GetPersonActivityTargetSubQuery(Guid? targetid, string search, string collate = null)
    {
        DetachedCriteria dc = DetachedCriteria.For<PersonActivityTarget>();

        dc.Add(Restrictions.Eq("Flag", ObjectState.Active));

        if (targetid.HasValue)
        {
            // Without a targetid, the activities of every person are projected.
            dc.Add(Restrictions.Where<PersonActivityTarget>(x => x.Person.Id == targetid));

        }

        dc.SetProjection(Projections.Property<PersonActivityTarget>(x => x.Activity.Id));

        // The alias lets "Person.PrintName" in m_plikeprops resolve inside the like condition.
        dc.CreateAlias("Person", "Person");

        IList<string> pl = search.ParseSearchText();

        if (pl != null)
        {
            foreach (string p in pl)
            {
                // Each parsed term adds its own restriction, and these are ANDed, so every term
                // must match. When ParseSearchText gives null, no name filter is added.
                dc.Add(QueryHelper.Like(m_plikeprops, p,
                    NHibernate.Criterion.MatchMode.Anywhere, collate));
            }
        }

        return dc;
    }

    private static readonly string[] m_plikeprops =
    [
        "Person.PrintName"
    ];
}
