using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.Warehouse.Dao.Contract.Domain;

namespace Dalnetix.Warehouse.Dao.Contract
{
    public interface IWarehouseDao : IDao<Domain.Warehouse>
    {
        /// <summary>
        /// Najde sklady asociovane s danymi uzivateli
        /// </summary>
        /// <param name="ids">Id uzivatelu</param>
        /// <param name="includeAllStates">True pokud ma byt zaradeny i sklad ve stavu FutureUse == True</param>
        /// <returns>Seznam skladu</returns>
        IList<Domain.Warehouse> FindByUserIds(IEnumerable<Guid> ids, bool includeAllStates = false);
        /// <summary>
        /// zeroamount is an int with a default of 1. How the values are read depends on the
        /// implementation.
        /// </summary>
        IList<WarehouseInventory> GetInventory(Guid warehouseid,int zeroamount = 1);
    }
}
