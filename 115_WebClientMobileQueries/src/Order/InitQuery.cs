/*
 * Two nullable flags, includexml and returnProductList, where null is distinct from false.
 */
using Dalnetix.TOrder.Service.Contract.Dto;

namespace WebClient.Mobile.Queries.Order
{
    public class InitQuery
    {
        public bool? includexml { get; set; }
        public bool? returnProductList { get; set; }
    }
}
