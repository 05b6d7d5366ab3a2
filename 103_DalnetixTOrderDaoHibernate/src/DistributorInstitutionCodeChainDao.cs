/*
 * Looks up DistributorInstitutionCodeChain rows: either one chain string for a distributor and
 * customer code, or every chain belonging to an institution's distributor codes. A date of
 * DateTime.MinValue means no date, and the chain queries then skip the active-flag and validity
 * filters. Otherwise the date's time part is dropped before the validity check.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

#endregion

namespace Dalnetix.TOrder.Dao.Hibernate
{
    public class DistributorInstitutionCodeChainDao : HibernateDao<DistributorInstitutionCodeChain>,
                                                      IDistributorInstitutionCodeChainDao
    {

        public string GetChainForDistInst(System.Guid distributorId, string distInstCode, DateTime date)
        {
            ICriteria filter = DoGetSession(true).CreateCriteria<DistributorInstitutionCodeChain>();
            if (date != DateTime.MinValue)
                filter.AddActiveFlag().AddValidityFilter(date.Date);

            filter.Add(Restrictions.Eq("Distributor.Id", distributorId));
            filter.Add(Restrictions.Eq("CustomerCode", distInstCode));

            DistributorInstitutionCodeChain result =
                filter.List<DistributorInstitutionCodeChain>().FirstOrDefault();

            // An empty string, not null, signals that no chain matched. With several matches, the
            // first one listed is used.
            if (result == null)
                return "";

            return result.Chain;
        }

        public IList<DistributorInstitutionCodeChain> GetChainsForInstitution(Guid institutionId, DateTime date)
        {
            //Retrieve distributor Institution Codes
            ICriteria filter = DoGetSession(true).CreateCriteria<DistributorInstitutionCode>().AddActiveFlag();
            // Unlike the chain query, this code query always applies the active flag, and only the
            // validity filter depends on the date.
            if (date != DateTime.MinValue)
                filter.AddValidityFilter(date.Date);

            filter.Add(Restrictions.Eq("Institution.Id", institutionId));

            // Codes are fetched first so that their pairs can drive the second query.
            IList<DistributorInstitutionCode> dic = filter.List<DistributorInstitutionCode>();

            //Retrieve chains for found distributor institution codes
            ICriteria chainFilter = DoGetSession(true).CreateCriteria<DistributorInstitutionCodeChain>();
            if (date != DateTime.MinValue)
                chainFilter.AddActiveFlag().AddValidityFilter(date.Date);

            if (dic != null)
            {
                // Each code becomes one (CustomerCode AND Distributor.Id) pair, and the pairs are
                // ORed together. So codes C1 for D1 and C2 for D2 match those two pairings but not
                // C1 with D2.
                Junction customerCodeFilter = Restrictions.Disjunction();

                chainFilter.CreateAlias("Distributor", "Distributor");

                foreach (DistributorInstitutionCode curr in dic)
                {
                    customerCodeFilter.Add(Restrictions.And(
                                               Restrictions.Eq("CustomerCode", curr.CustomerCode),
                                               Restrictions.Eq("Distributor.Id", curr.Distributor.Id)
                                               )
                                           );
                }
                chainFilter.Add(customerCodeFilter);
            }
            return chainFilter.List<DistributorInstitutionCodeChain>();
        }
    }
}
