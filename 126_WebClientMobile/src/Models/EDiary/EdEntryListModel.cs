/*
 * Groups entry rows under one date with separate expense and income sums; EntryList starts null.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Models.EDiary
{
    public class EdEntryListModel
    {
        public DateTime Date { get; set; }
        public List<EdEntryListItemModel> EntryList { get; set; }
        public decimal ExpSum { get; set; }
        public decimal IncSum { get; set; }
    }

}
