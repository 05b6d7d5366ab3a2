/*
 * Reports the stock of one product at one distributor on a date. It can also carry a backup
 * distributor's stock, minimum stock levels, and batch details, either as a single
 * Batch/ExpiryDate pair or as a list of StockBatchDto entries.
 */
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class StockBatchDto
    {

        public string Batch { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public int Stock { get; set; }
    }

    public class StockInfoDto : ObjectWithIdDto
    {
        // aktualni stav skladu
        public Guid ProductId { get; set; }
        public Int32 Stock { get; set; }
        public Guid DistributorId { get; set; }
        public DateTime Date { get; set; }

        /// <summary>
        /// BackupStock and BackupDistributorId are nullable, unlike Stock and DistributorId.
        /// </summary>
        public int? BackupStock { get; set; }
        public Guid? BackupDistributorId { get; set; }
        public int? MinStock { get; set; }
        /// <summary>
        /// PharmaO will ingore the value, service side only.
        /// </summary>
        public int MinStockAlert { get; set; }

        public string Batch { get; set; }
        public DateTime? ExpiryDate { get; set; }

        public List<StockBatchDto> Batches { get; set; } 
    }
}
