using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Stock
{
    public interface IStockInfoFactory
    {
        /// <summary>
        /// Služba pro snadné poskytnutí informací o stocku a přístupnosti zboží.
        /// Tato služba navazuje na informace z funkce GetStock in Dalnetix.TOrder.Service.Contract.IMaintainDistributorService
        /// </summary>
        /// <param name="distributorId"></param>
        /// <returns></returns>
        IStockProvider GetProvider(Guid distributorId);
        /// <summary>
        /// Nullable; null means no default distributor is set.
        /// </summary>
        Guid? DefaultDistributorId { get; set; }
        /// <summary>
        /// Maps a distributor key to the key of its backup distributor; GetBackupDistributorKey
        /// reads it.
        /// </summary>
        Dictionary<string, string> BackupDistributorMapping { get; set; }
        List<IStockProvider> ListProviders();
        string GetBackupDistributorKey(string distributorKey);
    }
}
