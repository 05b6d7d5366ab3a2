/*
 * Transactions for one date, with the date also kept as separately supplied display text.
 */
using Dalnetix.Warehouse.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Models
{
    public class TransactionListModel
    {
        public IList<TransactionEntryDto> Transactions { get; set; }
        public DateTime Date { get; set; }
        public string DateString { get; set; }
    }
}
