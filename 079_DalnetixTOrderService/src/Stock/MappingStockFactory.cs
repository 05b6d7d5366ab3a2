/*
 * Maps distributor ids to stock providers and distributor keys to backup distributor keys, with
 * both dictionaries filled through their setters. GetProvider returns null for an unmapped id, and
 * ListProviders removes duplicates because several ids can point to the same provider instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.TOrder.Service.Contract.Stock;


namespace Dalnetix.TOrder.Service.Stock
{
    public class MappingStockFactory : IStockInfoFactory
    {
        protected Dictionary<Guid, IStockProvider> Mapping { get; set; }
        public Guid? DefaultDistributorId { get; set; }
        public Dictionary<string, string> BackupDistributorMapping { get; set; }

        public IStockProvider GetProvider(Guid distributorId)
        {
            return Mapping.ContainsKey(distributorId) ? Mapping[distributorId] : null;
        }

        public List<IStockProvider> ListProviders()
        {
            return Mapping.Values.Distinct().ToList();
        }

        public string GetBackupDistributorKey(string distributorKey)
        {
            string backupDist = null;
            // A null mapping and a missing key both give null. The ?? is evaluated before the ?:
            // operator.
            return BackupDistributorMapping?.TryGetValue(distributorKey, out backupDist) ?? false ? backupDist : null;
        }
    }
}
