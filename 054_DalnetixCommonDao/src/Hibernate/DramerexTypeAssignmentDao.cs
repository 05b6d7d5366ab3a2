/*
 * Finds the active DramerexTypeAssignment rows of one type that belong to any of the given groups,
 * after applying AddValidityFilter.
 */
using System.Collections.Generic;
using Dalnetix.Common.Dao.Contract;
using NHibernate.Criterion;
using Dalnetix.Common.Domain;
using System;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using NHibernate;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class DramerexTypeAssignmentDao : HibernateDao<DramerexTypeAssignment>, IDramerexTypeAssignmentDao
    {
      

        #region IDramerexTypeAssignmentDao Members


        public IList<DramerexTypeAssignment> SearchAssignment(Guid typeid, List<Guid> groups)
        {
            var criteria = DoGetSession().CreateCriteria<DramerexTypeAssignment>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.AddValidityFilter();
            criteria.Add(Restrictions.Where<DramerexTypeAssignment>(x => x.DramerexType.Id == typeid));

            // CreateCriteria joins Group with an inner join, so assignments without a group never
            // match. groups must not be null, because ToArray is called on it.
            criteria.CreateCriteria("Group").Add(Restrictions.On<Group>(x => x.Id).IsIn(groups.ToArray()));
            return criteria.List<DramerexTypeAssignment>();
        }

        #endregion
    }
}
