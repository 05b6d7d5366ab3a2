/*
 * Adds InstitutionChain lookups of chain providers for one institution id or for an array of
 * idno1s strings.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IInstitutionChainDao : IDao<InstitutionChain>
    {
        IList<InstitutionChain> GetChainProvider(Guid institutionId);

        IList<InstitutionChain> GetChainProviders(string[] idno1s);
    }
}
