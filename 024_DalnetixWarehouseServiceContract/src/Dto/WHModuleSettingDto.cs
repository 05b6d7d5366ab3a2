/*
 * Warehouse module settings: optional yearly and per-transaction maximums, per-transaction product
 * and piece counts, behaviour flags and a string map of attachments.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System.Collections.Generic;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public class WHModuleSettingDto
    {
        public decimal? MaxPerYear { get; set; }
        public decimal? MaxPerTransaction { get; set; }
        public int MaxProductsInTransaction { get; set; }
        public int MaxProductPiecesInTransaction { get; set; }
        public bool TransferUseConfirmRole { get; set; }
        public bool AllowTransactionOnInstitutionStatusChange { get; set; }
        /// <summary>
        /// No initializer is present, so Attachments stays null until assigned.
        /// </summary>
        public Dictionary<string, string> Attachments { get; set; }
        public bool CanSign { get; set; }
    }
}
