/*
 * Contract for a calculation over one transfer order DTO. Because Calculate returns void, its only
 * effect is what it changes on that object or elsewhere.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Server;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service
{
    public interface ITOCalculator
    {
        void Calculate(TransferOrderDto to);
    }
}
