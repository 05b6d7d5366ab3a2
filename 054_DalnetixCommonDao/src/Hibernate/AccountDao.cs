/*
 * Reads Account data through NHibernate criteria: a paged search that can narrow accounts to those
 * linked to a geographic unit with a given Idno1, and a lookup of one account's geounit links.
 * Both queries apply AddActiveFlag to their root criteria before anything else.
 */
namespace Dalnetix.Common.Dao.Hibernate
{
    using Dalnetix.Common.Dao.Contract;
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;
    using Dalnetix.Core.Dto;
    using NHibernate;
    using NHibernate.Criterion;
    using System;
    using System.Collections.Generic;
    
    public class AccountDao : HibernateDao<Account>, IAccountDao
    {
        public PagedDataDto<Account> SearchWithPaging(string geounitIdno, PagingInfoDto paging, SortingInfoDto sorting) 
        {
            var query = DoGetSession(true).CreateCriteria<Account>("ac");
            query.AddActiveFlag();

            // A null or empty idno skips the filter, so the page runs over every account the flag
            // restriction lets through.
            if (!string.IsNullOrEmpty(geounitIdno))
            {
                var sq = DetachedCriteria.For<AccountGeounit>("ag")
                    .CreateAlias("GeoUnit", "GeoUnit")
                    .Add(Restrictions.Where<AccountGeounit>(x => x.GeoUnit.Idno1 == geounitIdno))
                    .SetProjection(Projections.Id());

                // zviazame s kriteriami pre Account "ac"
                sq.Add(Restrictions.EqProperty("ag.Account.Id", "ac.Id"));

                // EXISTS returns each account once even when several of its geounit links match,
                // where a join would repeat it and skew the page contents and counts.
                query.Add(Subqueries.Exists(sq));
            }

            var rows = GetPagedData(paging, sorting, ref query, ref query);
            return rows;
        }

        /// <summary>
        /// Returns all links for the account that pass AddActiveFlag; an unknown id yields an empty
        /// list.
        /// </summary>
        public IList<AccountGeounit> GetGeounits(Guid accountId)
        {
            var query = DoGetSession(true).CreateCriteria<AccountGeounit>();
            query.AddActiveFlag();
            query.Add(Restrictions.Where<AccountGeounit>(ag => ag.Account.Id == accountId));
            var jj = query.List<AccountGeounit>();

            return jj;
        }
    }
}
