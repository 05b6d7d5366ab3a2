/*
 * Requires every implementer to provide a read-only CustomerByDistributor view model.
 */
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels;

public interface XIDiscountWithCustomer
{
    CustomerByDistributorViewModel CustomerByDistributor { get; }
}
