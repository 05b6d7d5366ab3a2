/*
 * Holds one item's values for validation: expiration text, transaction date, matrix code and
 * attachment names.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.DirectSales.Contract.Dto
{
    /// <summary>
    /// Validation Dto
    /// </summary>
    public class DSTransactionItemForValidationDto
    {
        public string ProductExpirationString { get; set; }
        public DateTime TransactionDate { get; set; }
        public string ItemMatrixCode { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public List<string> AttachmentNames { get; set; }
    }

}
