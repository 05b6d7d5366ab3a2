using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using CommonDomain = Dalnetix.Common.Domain;
using TOrderDomain = Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract
{
    /// <summary>
    /// Data access for distributors, including lookups by type, by identification number and by
    /// name.
    /// </summary>
    public interface IDistributorDao : IDao<CommonDomain.Distributor>
    {
        /// <summary>
        /// Returns distributors whose type is one of the given type ids.
        /// </summary>
        IList<CommonDomain.Distributor> FindByType(List<Guid> types);
        IList<TOrderDomain.DistributorProfileMapping> GetDistributorProfileMapping();
        /// <summary>
        /// Returns distributors that have a valid tender.
        /// </summary>
        IList<CommonDomain.Distributor> GetValidTender();

        /// <summary>
        /// Najdi Distributora podla zadaneho aj ic
        /// </summary>
        /// <param name="idno1">ic distributora </param>
        CommonDomain.Distributor FindByIdno1(string idno1);

        /// <summary>
        /// Najdi Distributora podla zadaneho nazvu
        /// </summary>
        /// <param name="name">Nazov distributora</param>
        CommonDomain.Distributor FindByName(string name);
    }
}
