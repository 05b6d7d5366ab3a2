/*
 * Wraps an order search filter: the parameterless constructor creates a fresh filter, while the
 * other stores the given one as passed, null included.
 */
using Dalnetix.TOrder.Service.Contract.Dto;

namespace WebClient.Mobile.Models.Order
{
    public class SearchOrderCriteriaModel
    {
        public SearchOrderCriteriaModel()
        {
            Filter = new TransferOrderSearchFilterDto();
        }
        public SearchOrderCriteriaModel(TransferOrderSearchFilterDto ps)
        {
            Filter = ps;
        }
        public TransferOrderSearchFilterDto Filter { get; set; }
    }
}
