/*
 * Adds bulk deactivation by ids and a Save overload that also takes the address's previous geounit
 * id.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IAddressDao:IDao<Address>
    {
        void Deactivate(params Guid[] ids);

        Address Save(Dalnetix.Common.Domain.Address entity, Guid oldGeounitId);
    }

}
