using System;
using System.Collections.Generic;

using Dalnetix.Common.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;

using Dalnetix.UpdateRequest.Dao.Contract;
using Dalnetix.UpdateRequest.Dao.Contract.Domain;

using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

namespace Dalnetix.UpdateRequest.Dao.Hibernate
{
    /// <summary>
    /// Implementation of update request dao interface.
    /// </summary>
    public class UpdateRequestDao : HibernateDao<Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest>, IUpdateRequestDao
    {
        #region IUpdateRequestDao Members

        /// <summary>
        /// Search with paging
        /// </summary>
        /// <param name="datefrom">DateCreated from filter value (if any)</param>
        /// <param name="dateto">DateCreated to filter value (if any)</param>
        /// <param name="ownerid">Owner filter value (if any)</param>
        ///  <param name="pageindex">Page index</param>
        ///  <param name="pagesize">Page size</param>
        /// <param name="sortingColumn">Sorting column</param>
        ///  <param name="sortingDirection">Sorting column sorting direction</param>
        /// <returns>List with matching Items</returns>
        public PagedDataDto<Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest> SearchWithPaging(DateTime? datefrom, DateTime? dateto, Guid? ownerid, int pageindex, int pagesize, string sortingColumn, SortDirection sortingDirection)
        {
            // All three queries use the session from DoGetSession(true), so they run inside the
            // same unit of work as the calling code.
            ISession session = this.DoGetSession(true);
            ICriteria criteria = session.CreateCriteria<Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest>();

            // Only active rows are listed; records with any other flag never appear, whatever the
            // other filters.
            criteria.Add(Restrictions.Where<Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest>(x => x.Flag == Core.Domain.ObjectState.Active));

            if (datefrom != null)
            {
                // Only the day part is kept and converted to UTC, so a lower bound given late in a
                // day still includes that whole day from midnight.
                criteria.Add(Restrictions.Where<Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest>(x => x.DateCreated >= datefrom.Value.Date.ToUtcDate()));
            }
            if (dateto != null)
            {
                // The upper bound is also cut to midnight, so requests created later on the dateto
                // day are left out; a caller who wants that whole day must pass the next day.
                criteria.Add(Restrictions.Where<Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest>(x => x.DateCreated <= dateto.Value.Date.ToUtcDate()));
            }
            if (ownerid != null)
            {
                // Each filter is added only when its value is given; with all three null, every
                // active request is paged.
                criteria.Add(Restrictions.Where<Dalnetix.UpdateRequest.Dao.Contract.Domain.UpdateRequest>(x => x.Owner == ownerid.Value));
            }

            // The same criteria goes in as both ref arguments, so the count and the page come from
            // one filter set.
            return this.GetPagedData(pageindex, pagesize, sortingColumn, sortingDirection, ref criteria, ref criteria);
        }

        /// <summary>
        /// Merge two Persons
        /// </summary>
        /// <param name="personToLive">Person that will live</param>
        /// <param name="personToDie">Person that will die (deleted)</param>
        public void MergePersons(Guid personToLive, Guid personToDie)
        {
            ISession session = this.DoGetSession(true);
            // The merge itself is done by the named query "MergePersons"; this method only binds
            // the two ids.
            IQuery q = session.GetNamedQuery("MergePersons");
            q = q.SetParameter("personToLive", personToLive).SetParameter("personToDie", personToDie);

            // UniqueResult is used only to run the query; its result is ignored.
            q.UniqueResult();
        }

        /// <summary>
        /// Merge two Institutions
        /// </summary>
        /// <param name="institutionToLive">Instituion that will live</param>
        /// <param name="institutionToDie">Institution that will die (deleted)</param>
        public void MergeInstitutions(Guid institutionToLive, Guid institutionToDie)
        {
            ISession session = this.DoGetSession(true);
            IQuery q = session.GetNamedQuery("MergeInstitutions");
            q = q.SetParameter("institutionToLive", institutionToLive).SetParameter("institutionToDie", institutionToDie);

            // Runs the named "MergeInstitutions" query; any result is discarded, as in
            // MergePersons.
            q.UniqueResult();
        }

        #endregion
    }
}
