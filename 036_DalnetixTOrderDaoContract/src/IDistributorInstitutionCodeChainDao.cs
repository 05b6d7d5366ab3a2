/*
 * Data access contract for DistributorInstitutionCodeChain. One lookup returns a single string for
 * a distributor, institution code and date, and the other returns a list of chains for an
 * institution and date.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using TOrderDomain = Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract
{
    public interface IDistributorInstitutionCodeChainDao : IDao<TOrderDomain.DistributorInstitutionCodeChain>
    {
        String GetChainForDistInst(Guid distributorId, String distInstCode, DateTime date);
        IList<TOrderDomain.DistributorInstitutionCodeChain> GetChainsForInstitution(Guid institutionId, DateTime date);
    }
}
