/*
 * Wraps a transfer order item DTO for editing. The copying constructor pulls the DTO's fields in,
 * and CreateDto builds a fresh DTO from the current values. In between, stock display fields,
 * editing flags and decimal formatting helpers support the grid. Several setters change other
 * members: choosing a sales discount replaces the preferred ratio, the DiscountNoleg helpers set
 * the edited flag, and setting ResetValue to true zeroes the quantities. Special offers are held
 * twice: as an observable collection for binding, and in the base list.
 */
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Infragistics.Collections;
using System;
using System.Linq;

namespace Dalnetix.WinClient.Controls.TransferOrder.ViewModels
{
  public class OrderItemViewModel : TransferOrderItemDto
  {
    private int? _stockInfo;

    public int? StockInfo
    {
      get { return _stockInfo; }
      set { _stockInfo = value; RaisePropertyChanged("StockInfo"); }
    }

    private int? _backupStockInfo;

    public int? BackupStockInfo
    {
      get { return _backupStockInfo; }
      set { _backupStockInfo = value; RaisePropertyChanged("BackupStockInfo"); }
    }

    private bool _stockInfoMoreDistributorsFound;

    public bool StockInfoMoreDistributorsFound
    {
      get { return _stockInfoMoreDistributorsFound; }
      set { _stockInfoMoreDistributorsFound = value; RaisePropertyChanged("StockInfoMoreDistributorsFound"); }
    }

    private Guid? _salesDiscountId;

    /// <summary>
    /// Every assignment, including the constructor's, first replaces PrefferedRatio with a new
    /// Ratio. SelectedSalesDiscountId is notified too, because it reads the same field.
    /// </summary>
    public override Guid? SalesDiscountId
    {
      get { return _salesDiscountId; }
      set
      {
        PrefferedRatio = new Ratio();
        SetAndRaiseIfChanged(ref _salesDiscountId, value, "SalesDiscountId");
        RaisePropertyChanged("SelectedSalesDiscountId");
      }
    }

    /// <summary>
    /// Routes through SalesDiscountId, so the ratio reset applies, and then marks the value as set
    /// manually. Assigning SalesDiscountId directly leaves that flag untouched.
    /// </summary>
    public Guid? SelectedSalesDiscountId
    {
      get { return _salesDiscountId; }
      set
      {
        SalesDiscountId = value;
        SalesDiscountIdSetManually = true;
      }
    }

    /// <summary>
    /// Writing through this property sets DiscountNolegEdited to true, which a direct write to
    /// DiscountNoleg does not.
    /// </summary>
    public decimal DiscountNolegWithPrefferedSet
    {
      get { return DiscountNoleg; }
      set
      {
        DiscountNoleg = value;
        DiscountNolegEdited = true;
      }
    }

    /// <summary>
    /// The getter always returns true. Only writing false clears the edited flag and sets
    /// DiscountNoleg to 0; writing true does nothing.
    /// </summary>
    public bool DiscountNolegEdited_Clear
    {
      get { return true; }
      set
      {
        if (!value)
        {
          DiscountNolegEdited = false;
          DiscountNoleg = 0;
        }
      }
    }

    /// <summary>
    /// Works like DiscountNolegEdited_Clear, but resets DiscountNoleg to DefaultDiscount, or to 0
    /// when that is null.
    /// </summary>
    public bool DiscountNolegEdited_Clear_DefaultSet
    {
      get { return true; }
      set
      {
        if (!value)
        {
          DiscountNolegEdited = false;
          DiscountNoleg = DefaultDiscount ?? 0;
        }
      }
    }

    /// <summary>
    /// Setting true also zeroes FreePieces, Amount, Pieces3 and Pieces2; setting false only stores
    /// the flag. The constructor writes base.ResetValue directly, so loading a DTO does not run
    /// this zeroing.
    /// </summary>
    public override bool ResetValue
    {
      get
      {
        return base.ResetValue;
      }
      set
      {
        base.ResetValue = value;
        if (value)
        {
          decimal valueToSet = 0;
          FreePieces = valueToSet;
          Amount = valueToSet;
          int? pcsValue = 0;
          Pieces3 = pcsValue;
          Pieces2 = pcsValue;
        }
      }
    }

    private ObservableCollectionExtended<SpecialOfferDetailDto> _specialOffers;

    public ObservableCollectionExtended<SpecialOfferDetailDto> SpecialOffers
    {
      get
      {
        return _specialOffers;
      }
      set
      {
        _specialOffers = value;
        RaisePropertyChanged("SpecialOffers");
      }
    }

    /// <summary>
    /// Two items are equal when both Id and ProductId match; the object overload below also
    /// requires the same runtime type.
    /// </summary>
    protected bool Equals(OrderItemViewModel other)
    {
      return Id == other.Id && ProductId == other.ProductId;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((OrderItemViewModel)obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // The unchecked block lets the multiplication wrap on overflow instead of throwing.
        return (base.GetHashCode() * 397) ^ ProductId.GetHashCode();
      }
    }

    public bool IsProductLinkVisible
    {
      get
      {
        return !string.IsNullOrEmpty(Product?.Link);
      }
    }

    /// <summary>
    /// The item's DecimalsToValue is used first, then the product's, then 0. For example, 2 gives
    /// "N2", and no value anywhere gives "N0".
    /// </summary>
    public string DecimalFormat
    {
      get
      {
        string format = "N";
        if (DecimalsToValue != null)
          return format + (byte)DecimalsToValue;
        return format + (byte)(Product?.DecimalsToValue ?? 0);
      }
    }

    /// <summary>
    /// Five integer placeholders, plus a dot and one 'n' per decimal when the count is above zero.
    /// For example, 3 gives "nnnnn.nnn" and 0 gives "nnnnn". The item's value takes precedence over
    /// the product's.
    /// </summary>
    public string DecimalMask
    {
      get
      {
        string mask = "nnnnn";
        if (DecimalsToValue != null)
        {
          byte digits = (byte)DecimalsToValue;
          if (digits > 0)
            mask += "." + new string('n', (int)DecimalsToValue);
        }
        else
        {
          byte digits = (byte)(Product?.DecimalsToValue ?? 0);
          if (digits > 0)
            mask += "." + new string('n', (int)digits);
        }
        return mask;
      }
    }

    public OrderItemViewModel()
    {
    }

    /// <summary>
    /// Copies the DTO field by field. Fields not listed here, such as Voucher, keep their defaults.
    /// </summary>
    public OrderItemViewModel(TransferOrderItemDto x)
    {
      Id = x.Id;
      Amount = x.Amount;
      Price = x.Price;
      UnitPrice = x.UnitPrice;
      Currency = x.Currency;
      Discount = x.Discount;
      DiscountNoleg = x.DiscountNoleg;
      ReturnPieces = x.ReturnPieces;
      ReturnPrice = x.ReturnPrice;
      FreePieces = x.FreePieces;
      CashDiscount = x.CashDiscount;
      ItemId = x.ItemId;
      DistributorActionCode = x.DistributorActionCode;
      // This must stay before the PrefferedRatio assignment further down. This setter replaces
      // PrefferedRatio with a new Ratio, which would otherwise overwrite the copied one.
      SalesDiscountId = x.SalesDiscountId;
      Profit = x.Profit;
      StoredDiscount = x.StoredDiscount;
      Product = x.Product;
      IsEnabled = x.IsEnabled;
      IsPromoted = x.IsPromoted;
      AvgPrice = x.AvgPrice;
      CostPrice = x.CostPrice;
      SortOrder = x.SortOrder;
      MaxDiscount = x.MaxDiscount;
      MaxDiscountBySalesDiscount = x.MaxDiscountBySalesDiscount;
      Type = x.Type;
      HasRatios = x.HasRatios;
      HasSpecialOffer = x.HasSpecialOffer;
      AvailableRatios = x.AvailableRatios;
      // The observable collection is never null: it is empty when the source has no offers. The
      // base list gets its own copy and stays null in that case.
      SpecialOffers = x.SpecialOffers != null ? new ObservableCollectionExtended<SpecialOfferDetailDto>(x.SpecialOffers.ToList()) : new ObservableCollectionExtended<SpecialOfferDetailDto>();
      base.SpecialOffers = x.SpecialOffers?.ToList();
      PriceHistory = x.PriceHistory;
      UseInFinancialBonus = x.UseInFinancialBonus;
      Visible = x.Visible;
      BruttoPrice = x.BruttoPrice;
      PrefferedRatio = x.PrefferedRatio;
      Group = x.Group;
      DistributorActionCode2 = x.DistributorActionCode2;
      SalesDiscountId2 = x.SalesDiscountId2;
      Discount3 = x.Discount3;
      TotalNetProfit = x.TotalNetProfit;
      NettoPrice = x.NettoPrice;
      DiscountNolegEdited = x.DiscountNolegEdited;
      SelectedRatio = x.SelectedRatio;
      TotalDiscount = x.TotalDiscount;
      TotalPieces = x.TotalPieces;
      Pieces2 = x.Pieces2;
      Pieces3 = x.Pieces3;
      Pieces4 = x.Pieces4;
      MaxFreePieces = x.MaxFreePieces;
      Pieces2Enabled = x.Pieces2Enabled;
      TotalDiscount2 = x.TotalDiscount2;
      LoweredPrice = x.LoweredPrice;
      FinancialBonus = x.FinancialBonus;
      DecimalsToValue = x.DecimalsToValue;
      // Marks a row as reset when its Id is non-empty and differs from ItemId, and all quantities
      // and discounts are zero. A null Pieces2 or Pieces3 counts as zero. For example, Amount 0,
      // FreePieces 0 and Pieces2 null give true, while Amount 1 gives false.
      base.ResetValue = Id != Guid.Empty && !Id.Equals(x.ItemId) && x.Amount == 0 && x.FreePieces == 0 && x.ReturnPieces == 0 && x.Discount == 0 && x.DiscountNoleg == 0 &&
                   (x.Pieces2 == 0 || x.Pieces2 == null) && (x.Pieces3 == 0 || x.Pieces3 == null);
    }

    /// <summary>
    /// A StoredDiscount of 0 or null is written as null. SpecialOffers is read with ToList, so it
    /// has to be set, as the copying constructor does.
    /// </summary>
    internal TransferOrderItemDto CreateDto()
    {
      return new TransferOrderItemDto
      {
        Id = Id,
        Amount = Amount,
        Price = Price,
        UnitPrice = UnitPrice,
        Currency = Currency,
        Discount = Discount,
        DiscountNoleg = DiscountNoleg,
        ReturnPieces = ReturnPieces,
        ReturnPrice = ReturnPrice,
        FreePieces = FreePieces,
        CashDiscount = CashDiscount,
        ItemId = ItemId,
        DistributorActionCode = DistributorActionCode,
        SalesDiscountId = SalesDiscountId,
        Profit = Profit,
        StoredDiscount = (StoredDiscount ?? 0) == 0 ? null : StoredDiscount,
        Product = Product,
        IsEnabled = IsEnabled,
        IsPromoted = IsPromoted,
        AvgPrice = AvgPrice,
        CostPrice = CostPrice,
        SortOrder = SortOrder,
        MaxDiscount = MaxDiscount,
        MaxDiscountBySalesDiscount = MaxDiscountBySalesDiscount,
        Type = Type,
        HasRatios = HasRatios,
        HasSpecialOffer = HasSpecialOffer,
        AvailableRatios = AvailableRatios,
        SpecialOffers = SpecialOffers.ToList(),
        PriceHistory = PriceHistory,
        UseInFinancialBonus = UseInFinancialBonus,
        Visible = Visible,
        BruttoPrice = BruttoPrice,
        PrefferedRatio = PrefferedRatio,
        Group = Group,
        DistributorActionCode2 = DistributorActionCode2,
        SalesDiscountId2 = SalesDiscountId2,
        Discount3 = Discount3,
        TotalNetProfit = TotalNetProfit,
        NettoPrice = NettoPrice,
        DiscountNolegEdited = DiscountNolegEdited,
        SelectedRatio = SelectedRatio,
        TotalDiscount = TotalDiscount,
        TotalPieces = TotalPieces,
        Pieces2 = Pieces2,
        Pieces3 = Pieces3,
        Pieces4 = Pieces4,
        MaxFreePieces = MaxFreePieces,
        Pieces2Enabled = Pieces2Enabled,
        TotalDiscount2 = TotalDiscount2,
        DecimalsToValue = DecimalsToValue,
        ResetValue = ResetValue,
        Stock = Stock
      };
    }
  }
}
