/*
 * One row of a product import, with the input values read for it followed by the result of
 * processing it.
 */
using System;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public class ProductImportRowDto
    {
        public int RowNumber { get; set; }
        public string ProductName { get; set; }
        public string Brand { get; set; }
        public string ProductType { get; set; }
        public string Batch { get; set; }
        public decimal? Price { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public decimal? Amount { get; set; }

        /// <summary>
        /// Fields from here down record the row's outcome rather than its input: success or error
        /// text, resolved ids, and which related records were created or skipped.
        /// ImportProductsFromFile and ImportStockItems in the service contract both exchange rows
        /// of this type.
        /// </summary>
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? ProductBatchId { get; set; }
        public string SapNumber { get; set; }
        public bool ProductCreated { get; set; }
        public bool BrandCreated { get; set; }
        public bool BatchCreated { get; set; }
        public bool PriceCreated { get; set; }
        public bool Skipped { get; set; }
    }
}
