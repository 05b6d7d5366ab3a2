/*
 * Pages through the active notes of one institution. Results can be limited to notes whose Result
 * has a given id, and to notes whose owner the data-owner subquery allows. GetNotesByInstitutionId
 * runs the same query without the Result filter.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using NHibernate;
using NHibernate.Criterion;
using System;
using NHibernate.Spatial.Criterion;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class InstitutionNoteDao : HibernateDao<InstitutionNote>, IInstitutionNoteDao
    {
        public PagedDataDto<InstitutionNote> GetNotesByInstitutionId(Guid institutionid, int pageindex, int pagesize, string sortingColumn = "Changedate", SortDirection sortingDirection = SortDirection.Ascending, DataOwnerInfo dataownerfilter = null)
        {
            return GetNotes(institutionid, null, pageindex, pagesize, sortingColumn, sortingDirection, dataownerfilter);
        }

        public PagedDataDto<InstitutionNote> GetNotes(Guid institutionid, Guid? related, int pageindex, int pagesize, string sortingColumn = "Changedate", SortDirection sortingDirection = SortDirection.Ascending, DataOwnerInfo dataownerfilter = null)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<InstitutionNote>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            criteria.Add(Restrictions.Where<InstitutionNote>(x => x.Institution.Id == institutionid));
            // A null related id skips the Result match entirely.
            if (related != null)
            {
                criteria.Add(Restrictions.Where<InstitutionNote>(x => x.Result.Id == related.Value));
            }
            // Owner filtering applies only when a filter with roles is given; a null filter, or
            // one without roles, returns notes of every owner.
            if (dataownerfilter != null && dataownerfilter.HasRoles)
            {
                var dataOwnerSubQuery = DataOwnerCacheDao.GetDataOwnerSubQuery(dataownerfilter.Watcher, dataownerfilter.Roles);
                criteria.Add(Subqueries.PropertyIn("Owner.Id", dataOwnerSubQuery));
            }
            // Sorting defaults to Changedate ascending; the single criteria is passed for both
            // reference arguments of the paging helper.
            return GetPagedData(pageindex, pagesize, sortingColumn, sortingDirection, ref criteria, ref criteria);
        }
    }
}
