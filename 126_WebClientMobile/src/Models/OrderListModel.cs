/*
 * Order groups for one date with their sum, all filled in by the caller.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Models
{
    public class OrderListModel
    {
        public IList<ParentOrderModel> Orders { get; set; }
        public decimal Sum { get; set; }
        public DateTime Date { get; set; }
    }
}
