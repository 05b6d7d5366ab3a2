/*
 * Order groups of one owner with their combined total price, which the caller sets.
 */
using System.Collections.Generic;

namespace WebClient.Mobile.Models
{
    public class ManagerOrderListModel
    {
        public IList<ParentOrderModel> Orders { get; set; }
        public string OwnerName { get; set; }
        public decimal TotalPrice { get; set; }
    }
}
