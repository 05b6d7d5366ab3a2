/*
 * Row of an entry list: sequence number, date, type, amount, cost center name, target names, and
 * review and approval fields held as display strings.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Models.EDiary
{
    public class EdEntryListItemModel
    {
        public int No { get; set; }
        public DateTime Date { get; set; }
        public string TypeAbbrev { get; set; }
        public Guid Id { get; set; }
        public string TypeName { get; set; }
        /// <summary>
        /// Nullable here, unlike the non-nullable ExpSum and IncSum totals in EdEntryListModel.
        /// </summary>
        public decimal? Amount { get; set; }
        public string CostCenterName { get; set; }
        public string Description { get; set; }
        public string Currency { get; set; }
        public List<string> Targets { get; set; }
        public string ApprovedBy { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public string Approved { get; set; }
        public string ReviewBy { get; set; }
        public DateTime? ReviewDate { get; set; }
        public string ReviewNote { get; set; }
        public string Status { get; set; }
        public string Owner { get; set; }
    }

}
