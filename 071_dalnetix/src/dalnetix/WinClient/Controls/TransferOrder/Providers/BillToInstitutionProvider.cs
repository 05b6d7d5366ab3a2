/*
 * Supplies autocomplete suggestions for a bill-to institution field. The typed filter is trimmed
 * and passed to the order service, which is located when the provider is constructed, together
 * with the order's selected institution and default paging and sorting objects. The matches come
 * back as a list.
 */
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.TOrder.Service.Contract;
using System;
using System.Collections;
using System.Linq;
using Dalnetix.WinClient.Controls.TransferOrder.ViewModels;
using WpfControls.Editors;

namespace Dalnetix.WinClient.Controls.TransferOrder.Providers
{

  public class BillToInstitutionProvider : ISuggestionProvider
  {
    public BillToInstitutionProvider()
    {
      OrderService = Locator.Get<IManageOrderService>("ManageOrderService");
    }

    protected IManageOrderService OrderService { get; set; }

    public bool UseBillToDistributor { get; set; }

    public IEnumerable GetSuggestions(object data, string filter)
    {
      filter = filter.Trim();
      // The data argument must be an OrderDetailViewModel, or the cast throws.
      var orderDetailViewModel = (OrderDetailViewModel)data;

      // With no selected institution, Guid.Empty is sent as the institution id.
      return OrderService.GetBillToInstitutions(filter, orderDetailViewModel.SelectedInstitution?.Id ?? Guid.Empty, new PagingInfoDto(), new SortingInfoDto()).CurrentData.ToList();
    }
  }
}
