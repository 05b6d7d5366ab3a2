/*
 * Serves one configured provider for every distributor and maps distributor keys to backup keys
 * from an optional string dictionary.
 */
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Stock;
using Serilog;
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Stock
{
    public class SimpleStockFactory : IStockInfoFactory
    {
        protected IStockProvider Provider { get; set; }
        public Guid? DefaultDistributorId { get; set; }

        public Dictionary<string, string> BackupDistributorMapping { get; set; }

        public IStockProvider GetProvider(Guid distributorId)
        {
            return Provider;
        }

        public List<IStockProvider> ListProviders()
        {
            return new List<IStockProvider> { Provider };
        }

        /// <summary>
        /// Returns null when the mapping is unset or lacks the key. For example, with {"A":"B"},
        /// the key "A" gives "B" and "C" gives null.
        /// </summary>
        public string GetBackupDistributorKey(string distributorKey) => BackupDistributorMapping?.TryGetValue(distributorKey, out string value) ?? false ? value : null;

    }
}
