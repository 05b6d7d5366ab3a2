/*
 * Lists the active units belonging to one institution, with no paging or ordering.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class InstitutionUnitDao : HibernateDao<InstitutionUnit>, IInstitutionUnitDao
    {
        public IList<InstitutionUnit> GetUnitsByInstitutionId(Guid instId)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<InstitutionUnit>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            // Institution.Id compares the stored reference, so no join to the institution is
            // needed; an unknown id yields an empty list.
            criteria.Add(Restrictions.Eq("Institution.Id", instId));
            
            return criteria.List<InstitutionUnit>();
        }
    }
}
