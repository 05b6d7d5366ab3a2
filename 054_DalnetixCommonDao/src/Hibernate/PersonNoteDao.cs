/*
 * Returns paged notes of one person, optionally narrowed to those tied to a given result and to
 * owners selected by a data owner filter. GetNotesByPersonId is the same query without the result
 * filter, sorted by Changedate ascending unless told otherwise.
 */
using System;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class PersonNoteDao : HibernateDao<PersonNote>, IPersonNoteDao
    {
        public PagedDataDto<PersonNote> GetNotesByPersonId(Guid personid, int pageindex, int pagesize, string sortingColumn = "Changedate", SortDirection sortingDirection = SortDirection.Ascending, DataOwnerInfo dataownerfilter = null)
        {
            return GetNotes(personid, null, pageindex, pagesize, sortingColumn, sortingDirection, dataownerfilter);
        }
        
        public PagedDataDto<PersonNote> GetNotes(Guid personid, Guid? related, int pageindex, int pagesize, string sortingColumn = "Changedate", SortDirection sortingDirection = SortDirection.Ascending, DataOwnerInfo dataownerfilter = null)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<PersonNote>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.Add(Restrictions.Where<PersonNote>(x => x.Person.Id == personid));
            if (related.HasValue)
            {
                // related limits the notes to those whose Result has that id.
                criteria.Add(Restrictions.Where<PersonNote>(x => x.Result.Id == related.Value));
            }
            // The owner subquery is added only when a filter with roles is supplied; with no
            // roles, no owner restriction applies.
            if (dataownerfilter != null && dataownerfilter.HasRoles)
            {
                var subqry = DataOwnerCacheDao.GetDataOwnerSubQuery(dataownerfilter.Watcher, dataownerfilter.Roles);
                criteria.Add(Subqueries.PropertyIn("Owner.Id", subqry));
            }
            // The same criteria object is passed as both the data criteria and the paging
            // criteria, so both share every filter above.
            return GetPagedData(pageindex, pagesize, sortingColumn, sortingDirection, ref criteria, ref criteria);
        }
    }
}
