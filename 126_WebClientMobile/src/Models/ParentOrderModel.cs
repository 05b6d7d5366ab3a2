/*
 * Groups a parent order with its child orders and a total price that is stored, not computed here.
 */
using System.Collections.Generic;

namespace WebClient.Mobile.Models
{
    public class ParentOrderModel
    {
        public Dalnetix.TOrder.Service.Contract.Dto.TransferOrderDto Parent { get; set; }
        public IList<Dalnetix.TOrder.Service.Contract.Dto.TransferOrderDto> Orders { get; set; }
        public decimal TotalPrice { get; set; }
    }
}
