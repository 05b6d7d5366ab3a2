/*
 * Data access contract that returns the ToTemplateDistributor link records, which hold raw Guids,
 * for a template id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using TOrderDomain = Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract
{
    public interface IToTemplateDistributorDao : IDao<TOrderDomain.ToTemplateDistributor>
    {
        IList<TOrderDomain.ToTemplateDistributor> FindDistributor(Guid templateid);
    }
}
