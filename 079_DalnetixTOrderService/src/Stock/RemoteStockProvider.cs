/*
 * Fetches stock over a message bus. A request carrying the distributor id, the institution code
 * and noCache is sent, the call waits for the reply, and the reply's Stocks list is returned. Any
 * failure is logged and gives null. GetStockDistributorId hands back the given distributor
 * unchanged.
 */
using PRIVONOR.Core.Messaging;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Stock;
using Serilog;
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Stock
{
    public class RemoteStockProvider : IStockProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<RemoteStockProvider>();

        public string Name { get; set; }

        public bool StoreExactData { get { return false; } }

        public IMessageBusManager BusManager { get; set; }

        public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId = null)
        {
            return distributorId;
        }

        public List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null, string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null, Guid? backupDistributorId = null)
        {
            try
            {
                // The other parameters are not sent. Result blocks until the reply arrives, and a
                // reply of another message type becomes null through the as cast, which gives a
                // null list.
                var response = BusManager.Bus.RemoteCallAsync(new StockRequestMessage { DistributorId = distributorId, DistributorInstitutionCode = distributorInstitutionCode, NoCache = noCache }, CancellationToken.None).Result as StockRequestMessage;

                return response?.Stocks;
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                return null;
            }
        }
    }
}
