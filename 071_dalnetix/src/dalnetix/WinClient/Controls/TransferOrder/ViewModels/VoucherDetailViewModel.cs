/*
 * Loads one transfer order for voucher editing. InitializeData fetches the order by the first Guid
 * parameter and decides editability from the order's actions. It then optionally narrows the lines
 * to a configured product group, wraps each line in a VoucherItemViewModel, fills the pharmacist
 * list and starts a background verification of the vouchers. The item view models write voucher
 * edits straight into the order's item DTOs, so Save sends Order itself through the order's
 * "__SAVE__" action. Save needs a successful InitializeData first.
 */
using Welvolor.Dalnetix.Common;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using dalnetix.Client.Presentation.Shared;
using TelsaVio.Client.Win.Base.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Shared;
using WebClient.Mobile.Queries.Order;

namespace Dalnetix.WinClient.Controls.TransferOrder.ViewModels
{
  public class VoucherDetailViewModel : BaseViewModel
  {
    public virtual IManageOrderService OrderService { get; set; }

    public virtual IPersonSearchService PersonSearch { get; set; }

    public TransferOrderDto Order { get; set; }

    private bool editable = false;
    public bool Editable
    {
      get
      {
        return editable;
      }
      set
      {
        editable = value;
        RaisePropertyChanged("Editable");
      }
    }

    public string SelectedPharmacist
    {
      get
      {
        return Order == null ? null : Order.PharmacistName;
      }
      set
      {
        if (Order == null) return;
        Order.PharmacistName = value;
        RaisePropertyChanged("SelectedPharmacist");
      }
    }

    private IList<string> _pharmacists;
    public IList<string> Pharmacists
    {
      get { return _pharmacists; }
      set
      {
        _pharmacists = value;
        RaisePropertyChanged("Pharmacists");
      }
    }

    private DynamicData.Binding.ObservableCollectionExtended<VoucherItemViewModel> _items;
    public DynamicData.Binding.ObservableCollectionExtended<VoucherItemViewModel> Items
    {
      get { return _items; }
      set
      {
        _items = value;
        RaisePropertyChanged("Items");
      }
    }

    /// <summary>
    /// Returns NoDataFound when the order is missing or no lines remain after filtering. Otherwise
    /// it returns Ok without waiting for the verification.
    /// </summary>
    public override InitializeErrorInfo InitializeData(params object[] parameters)
    {
      // When no Guid is among the parameters, Guid.Empty is requested.
      var orderId = parameters.OfType<Guid>().FirstOrDefault();

      Order = OrderService.GetOrder(orderId);
      if (Order == null)
        return new InitializeErrorInfo { Code = InitializeErrorInfo.ErrorCode.NoDataFound, Message = "Order not found" };

      // Editing is allowed when any available action code ends with ".VoucherEdit".
      Editable = Order.AvailableActions.Any(x => x.Code.EndsWith(".VoucherEdit"));

      var productGroup = AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().VoucherEdit_ProductGroupFilter;
      List<Guid> productFilter = null;
      // An empty Guid setting means no filter; otherwise only lines whose product appears in that
      // group's items are kept.
      if (productGroup != Guid.Empty)
      {
        var productGroupVm = ((ObjectWithIdEnumerationTable<ProductGroups, ProductGroupDto>)AbstractEnumerationTable<ProductGroups, ProductGroupDto>.ET)[productGroup];
        productFilter = productGroupVm.Items.Select(x => x.Product.Id).ToList();
      }

      Items = new DynamicData.Binding.ObservableCollectionExtended<VoucherItemViewModel>(Order.Items.Where(x => productFilter == null || productFilter.Contains(x.ProductId)).Select(x => new VoucherItemViewModel(x)).ToList());
      // Reached when a filter removed every line or the order has no lines; the group lookup
      // below is used only with a set productGroup.
      if (Items.Count == 0)
      {
        if (productGroup == Guid.Empty)
          return new InitializeErrorInfo { Code = InitializeErrorInfo.ErrorCode.NoDataFound, Message = "There are no products on the order." };
        return new InitializeErrorInfo { Code = InitializeErrorInfo.ErrorCode.NoDataFound, Message = $"There are no products from the " + ((ObjectWithIdEnumerationTable<ProductGroups, ProductGroupDto>)AbstractEnumerationTable<ProductGroups, ProductGroupDto>.ET)[productGroup].Name + " product group."};
      }

      var workers = OrderService.GetPharmacists(Order.InstitutionId, Order.Date);
      // Names from the order service and from the person search for the institution are merged and
      // sorted alphabetically. Duplicates are kept.
      workers.AddRange(PersonSearch.FindPersonForInstituion(Order.InstitutionId, typeid: ((AbstractEnumerationTable<PersonTypes, DramerexTypeDto>)AbstractEnumerationTable<PersonTypes, DramerexTypeDto>.ET)[AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().PharmacistPersonTypeKey].Id).Select(x => x.PrintName));
      Pharmacists = workers.OrderBy(x => x).ToList();
      // Each distinct voucher value is sent once, including null when some line has no voucher.
      var vouchers = Items.Select(i => i.Voucher).Distinct().ToList();
      if (vouchers.Any())
      {
        // Runs the REST call asynchronously. The second delegate applies the results to the items,
        // setting VoucherDate only when a non-default delivery date came back.
        AsyncHelper.RunAsyncTask(
        async () =>
        {
          var mobileProxy = await MobileProxy.Create();
          return await mobileProxy.CallRestServiceAsync<List<SicomepsVerifyResult>>("fedicom/sicomeps/verify", vouchers);
        },
          result =>
          {
            foreach (var verifyResult in result)
            {
              // Only the first item with a matching voucher receives the result. Later lines
              // sharing that voucher keep no verify result.
              VoucherItemViewModel item = Items.FirstOrDefault(i => i.Voucher == verifyResult.Voucher);
              if (item != null)
              {
                if (verifyResult.DeliveryDate != default(DateTime))
                {
                  item.VoucherDate = verifyResult.DeliveryDate;
                }
                item.SicomepsVerifyResult = verifyResult;
              }
            }
          });
      }

      return new InitializeErrorInfo { Code = InitializeErrorInfo.ErrorCode.Ok };
    }

    public ActionResultDto Save()
    {
      // First throws if the order offers no action coded "__SAVE__".
      return OrderService.PerformAction(Order.AvailableActions.First(x => x.Code == "__SAVE__").Id, Order, true);
    }

  }
}
