/*
 * Wraps one transfer order item DTO as a voucher row. Product name, code and amount are copied
 * once for display. Voucher and VoucherDate write through to the wrapped DTO, so edits reach the
 * order that holds it. SicomepsVerifyResult holds the outcome of the parent's verification.
 */
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using dalnetix.Client.Presentation.Shared;
using ReactiveUI;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.EnumerationTables;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Product.Service.Contract.ET;
using System;
using Welvolor.Dalnetix.Common;
using welvolor.dalnetix.Shared;
using WebClient.Mobile.Queries.Order;

namespace Dalnetix.WinClient.Controls.TransferOrder.ViewModels
{
  public class VoucherItemViewModel : BaseViewModel
  {
    public VoucherItemViewModel()
    {
    }

    /// <summary>
    /// Assigns the backing fields directly, because the Voucher and VoucherDate setters dereference
    /// Item, which is still null at that point. itemDto.Product must be non-null.
    /// </summary>
    public VoucherItemViewModel(TransferOrderItemDto itemDto)
    {
      this.ProductName = itemDto.Product.Name;
      this.ProductSUKL = itemDto.Product.Sukl;
      this.Amount = itemDto.Amount;
      this.voucher = itemDto.Voucher;
      this.voucherDate = itemDto.VoucherDate;
      this.Item = itemDto;
    }

    /// <summary>
    /// The parameterless constructor leaves this null, so setting Voucher or VoucherDate afterwards
    /// would throw.
    /// </summary>
    public TransferOrderItemDto Item { get; set; }

    public string ProductName { get; set; }
    public string ProductSUKL { get; set; }
    public decimal Amount { get; set; }

    private string voucher;
    public string Voucher
    {
      get
      {
        return voucher;
      }
      set
      {
        voucher = value;
        Item.Voucher = value;
        RaisePropertyChanged("Voucher");
      }
    }

    private DateTime? voucherDate;
    public DateTime? VoucherDate
    {
      get
      {
        return voucherDate;
      }
      set
      {
        voucherDate = value;
        Item.VoucherDate = value;
        RaisePropertyChanged("VoucherDate");
      }
    }

    private SicomepsVerifyResult _sicomepsVerifyResult;
    public SicomepsVerifyResult SicomepsVerifyResult
    {
      get { return _sicomepsVerifyResult; }
      // Stores the value and raises the notification only when the new value differs from the
      // current one.
      set { this.RaiseAndSetIfChanged(ref _sicomepsVerifyResult, value, "SicomepsVerifyResult"); }
    }
  }
}
