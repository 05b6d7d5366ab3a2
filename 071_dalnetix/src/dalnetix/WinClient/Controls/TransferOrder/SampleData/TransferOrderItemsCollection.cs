/*
 * A non-generic list type of transfer order item DTOs that starts empty.
 */
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.WinClient.Controls.TransferOrder.SampleData
{
    public class TransferOrderItemsCollection : List<TransferOrderItemDto>
    {
        public TransferOrderItemsCollection()
        {
        }
    }
}
