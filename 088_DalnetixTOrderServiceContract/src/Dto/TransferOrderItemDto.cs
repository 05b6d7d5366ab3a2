using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract.Dto;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Dalnetix.TOrder.Service.Contract.Dto;

/// <summary>
///     Položka transferovej objednávky
/// </summary>
public class TransferOrderItemDto : ObjectWithIdDto
{
    /// <summary>
    /// Items start valid, so a caller has to clear IsValid explicitly.
    /// </summary>
    public TransferOrderItemDto()
    {
        IsValid = true;
    }

    /// <summary>
    ///     Objednaný produkt
    /// </summary>
    public Guid ProductId => Product != null ? Product.Id : Guid.Empty;

    #region PRODUKTOVE INFORMACIE

    /// <summary>
    ///     Produkt
    /// </summary>
    public ProductDto Product { get; set; }
    /// <summary>
    ///     Typ položky transferovej objednávky
    /// </summary>
    public DramerexTypeDto Type { get; set; }
    /// <summary>
    ///     Grupa položky transferovej objednávky
    /// </summary>
    public DramerexTypeDto Group { get; set; }
    /// <summary>
    ///     Mena
    /// </summary>
    public string Currency { get; set; }
    #endregion

    /// <summary>
    ///     Objednané množstvo
    /// </summary>
    public decimal Amount
    {
        get => _amount;
        set => SetAndRaiseIfChanged(ref _amount, value, nameof(Amount));
    }

    private decimal _amount;

    #region Amount (ciselne rozmedzie hodnoty) - 2 desatinne miesta

    /// <summary>
    /// Amount (ciselne rozmedzie hodnoty) - 2 desatinne miesta
    /// </summary>
    public byte? DecimalsToValue
    {
        get => _decimalsToValue;
        set => SetAndRaiseIfChanged(ref _decimalsToValue, value, nameof(DecimalsToValue));
    }

    /// <summary>
    /// Amount (ciselne rozmedzie hodnoty) - 2 desatinne miesta
    /// </summary>
    private byte? _decimalsToValue;

    #endregion

    /// <summary>
    ///     Brutto cena jednej ks.
    /// </summary>
    public decimal Price
    {
        get => _price;
        set => SetAndRaiseIfChanged(ref _price, value, nameof(Price));
    }
    /// <summary>
    ///     BruttoPrice Brutto cena jednej ks.
    /// </summary>
    private decimal _price;

    /// <summary>
    ///     BruttoPrice Brutto cena jednej ks.
    /// </summary>
    public decimal BruttoPrice
    {
        get => _bruttoPrice;
        set => SetAndRaiseIfChanged(ref _bruttoPrice, value, nameof(BruttoPrice));
    }
    /// <summary>
    ///     BruttoPrice Brutto cena jednej ks.
    /// </summary>
    private decimal _bruttoPrice;

    /// <summary>
    ///     NettoPrice Netto cena jednej ks.
    /// </summary>
    public decimal NettoPrice
    {
        get => _nettoPrice;
        set => SetAndRaiseIfChanged(ref _nettoPrice, value, nameof(NettoPrice));
    }
    /// <summary>
    ///     NettoPrice Netto cena jednej ks.
    /// </summary>
    private decimal _nettoPrice;

    public decimal ReturnPieces
    {
        get => _returnPieces;
        set
        {
            SetAndRaiseIfChanged(ref _returnPieces, value, nameof(ReturnPieces));
        }
    }
    private decimal _returnPieces;

    #region Pocty za cenu

    /// <summary>
    ///     Cena za vratene kusy
    /// </summary>
    public decimal ReturnPrice
    {
        get => _returnPrice;
        set
        {
            SetAndRaiseIfChanged(ref _returnPrice, value, nameof(ReturnPrice));
        }
    }

    /// <summary>
    ///     Cena za vratene kusy
    /// </summary>
    private decimal _returnPrice;
    #endregion

    #region CENA + Rabaty

    #region UnitPrice
    /// <summary>
    ///     UnitPrice
    /// </summary>
    public decimal UnitPrice
    {
        get => _unitPrice;
        set => SetAndRaiseIfChanged(ref _unitPrice, value, nameof(UnitPrice));
    }
    /// <summary>
    ///     UnitPrice
    /// </summary>
    private decimal _unitPrice;
    #endregion

    #region AvgPrice
    /// <summary>
    /// Priemerna cena skladovych dodavok
    /// </summary>
    public decimal AvgPrice
    {
        get => _avgPrice;
        set => SetAndRaiseIfChanged(ref _avgPrice, value, nameof(AvgPrice));
    }

    /// <summary>
    /// Priemerna cena skladovych dodavok
    /// </summary>
    private decimal _avgPrice;
    #endregion

    #region Cena dodavky
    /// <summary>
    ///     Cena dodavky
    /// </summary>
    public decimal CostPrice
    {
        get => _costPrice;
        set => SetAndRaiseIfChanged(ref _costPrice, value, nameof(CostPrice));
    }

    /// <summary>
    ///     Cena dodavky
    /// </summary>
    private decimal _costPrice;
    #endregion

    #region SortOrder

    /// <summary>
    ///     Poradie
    /// </summary>
    public int SortOrder { get; set; }
    #endregion

    #region Discount

    public decimal Discount
    {
        get => _discount;
        set
        {
            SetAndRaiseIfChanged(ref _discount, value, new[] { "Discount" });
            // Worked from the UnitPrice held at this moment, so set UnitPrice first. Changing
            // UnitPrice later does not update this value. For example, UnitPrice 200 and Discount
            // 15 give 200 * 85 / 100 = 170.
            _priceModifyingDiscount = UnitPrice * (100m - Discount) / 100m;
            // Raised on every set, even when Discount did not change.
            RaisePropertyChanged(nameof(PriceModifyingDiscount));
        }
    }

    /// <summary>
    ///     Zlava pre riadok v percentach
    /// </summary>
    private decimal _discount;

    /// <summary>
    /// Reverse of Discount, giving the unit price after the percentage discount.
    /// </summary>
    public decimal PriceModifyingDiscount
    {
        get => _priceModifyingDiscount;
        set
        {
            // Zero is ignored, so this cannot reset the discounted price. Set Discount to 0 for
            // that.
            if (value == 0)
            {
                return;
            }
            // Writes the field directly so the Discount setter does not recompute the price again.
            // With UnitPrice 200 and value 170, (1 - 0.85) * 100 gives 15.000. The result is
            // rounded to 3 places with banker's rounding, and a zero UnitPrice gives 0 and avoids
            // dividing by zero.
            _discount = UnitPrice == 0 ? 0 : Math.Round((1 - value / UnitPrice) * 100, 3, MidpointRounding.ToEven);
            _priceModifyingDiscount = value;
            // No change check, and PriceModifyingDiscount itself raises no notification.
            RaisePropertyChanged(nameof(Discount));
        }
    }
    /// <summary>
    /// Cena ovplyvnena zlavou
    /// </summary>
    private decimal _priceModifyingDiscount;

    public decimal DiscountNoleg
    {
        get => _discountNoleg;
        // Also raises "DiscountNolegWithPrefferedSet", a name that no property in this class has.
        set => SetAndRaiseIfChanged(ref _discountNoleg, value, new[] { nameof(DiscountNoleg), "DiscountNolegWithPrefferedSet" });
    }

    /// <summary>
    /// Zlava uzivatela bez ohladu na preffered ratio
    /// </summary>
    private decimal _discountNoleg;

    public bool DiscountNolegEdited
    {
        get => _discountNolegEdited;
        set => SetAndRaiseIfChanged(ref _discountNolegEdited, value, nameof(DiscountNolegEdited));
    }
    private bool _discountNolegEdited;

    /// <summary>
    /// Default value of DiscountNoleg which could be set when preffered ratio
    /// are used
    /// </summary>
    public decimal? DefaultDiscount { get; set; }
    #endregion

    public decimal MaxDiscount
    {
        get => _maxDiscount;
        set => SetAndRaiseIfChanged(ref _maxDiscount, value, nameof(MaxDiscount));
    }
    /// <summary>
    ///     V percentach
    /// </summary>
    private decimal _maxDiscount;

    /// <summary>
    /// Maximalna mozna zlava od zvoleneho zlavoveho portfolia
    /// </summary>
    public decimal MaxDiscountBySalesDiscount { get; set; }

    private string _distributorActionCode;

    public string DistributorActionCode
    {
        get => _distributorActionCode;
        set => SetAndRaiseIfChanged(ref _distributorActionCode, value, nameof(DistributorActionCode));
    }

    private string _distributorActionCode2;

    public string DistributorActionCode2
    {
        get => _distributorActionCode2;
        set => SetAndRaiseIfChanged(ref _distributorActionCode2, value, nameof(DistributorActionCode2));
    }

    /// <summary>
    ///     V numerickom vyjadreni
    /// </summary>
    public decimal CashDiscount
    {
        get => _cashDiscount;
        set => SetAndRaiseIfChanged(ref _cashDiscount, value, nameof(CashDiscount));
    }
    /// <summary>
    ///     V numerickom vyjadreni
    /// </summary>
    private decimal _cashDiscount;

    #region Discount3

    public decimal Discount3
    {
        get => _discount3;
        set => SetAndRaiseIfChanged(ref _discount3, value, nameof(Discount3));
    }
    /// <summary>
    /// V percentach zlava pre vratene polozky
    /// </summary>
    private decimal _discount3;
    #endregion

    public virtual Guid? SalesDiscountId
    {
        get => _salesDiscountId;
        set => SetAndRaiseIfChanged(ref _salesDiscountId, value, nameof(SalesDiscountId));
    }

    /// <summary>
    ///     Zlavove portfolio
    /// </summary>
    private Guid? _salesDiscountId;

    public bool SalesDiscountIdSetManually { get; set; }

    /// <summary>
    /// Empty string when no SalesDiscountId is set, when SpecialOffers is null, or when no offer
    /// has that id.
    /// </summary>
    public string SalesDiscountName => SpecialOffers?.FirstOrDefault(x => SalesDiscountId != null && x.Id == SalesDiscountId.Value)?.Name ?? "";

    /// <summary>
    /// The Ratio is stored by reference, so editing the instance changes it here without raising a
    /// notification.
    /// </summary>
    public virtual Ratio PrefferedRatio
    {
        get => _prefferedRatio;
        set => SetAndRaiseIfChanged(ref _prefferedRatio, value, nameof(PrefferedRatio));
    }

    /// <summary>
    ///     Preffered ratio
    /// </summary>
    private Ratio _prefferedRatio;

    public virtual Guid? SelectedRatio
    {
        get => _selectedRatio;
        set => SetAndRaiseIfChanged(ref _selectedRatio, value, nameof(SelectedRatio));
    }

    /// <summary>
    /// Selected ratio
    /// </summary>
    private Guid? _selectedRatio;

    /// <summary>
    ///     Kusy v baliku
    /// </summary>
    public decimal TotalPieces
    {
        get => _totalPieces;
        set => SetAndRaiseIfChanged(ref _totalPieces, value, nameof(TotalPieces));
    }
    /// <summary>
    ///     Kusy v baliku
    /// </summary>
    private decimal _totalPieces;

    #region Full Price Pieces & Discounted Pieces

    /// <summary>
    ///     Kusy v plnej cene
    /// </summary>
    public decimal FreePieces
    {
        get => _freePieces;
        set
        {
            SetAndRaiseIfChanged(ref _freePieces, value, nameof(FreePieces));
        }
    }
    /// <summary>
    /// Kusy v plnej cene
    /// </summary>
    private decimal _freePieces;

    /// <summary>
    ///     Kusy v zlavnenej cene
    /// </summary>
    public decimal FreePiecesDiscount
    {
        get => _freePiecesDiscount;
        set => SetAndRaiseIfChanged(ref _freePiecesDiscount, value, nameof(FreePiecesDiscount));
    }
    /// <summary>
    /// Kusy v zlavnenej cene
    /// </summary>
    private decimal _freePiecesDiscount;

    #endregion

    #region Pieces2

    public int? Pieces2
    {
        get => _pieces2;
        set
        {
            SetAndRaiseIfChanged(ref _pieces2, value, new[] { nameof(Pieces2) });
        }
    }

    /// <summary>
    ///     Pocet kusov v baliku
    /// </summary>
    private int? _pieces2;
    public bool Pieces2Enabled
    {
        get => _pieces2Enabled;
        set => SetAndRaiseIfChanged(ref _pieces2Enabled, value, nameof(Pieces2Enabled));
    }
    /// <summary>
    /// Enabled by default.
    /// </summary>
    private bool _pieces2Enabled = true;
    #endregion

    #region Pieces3

    public int? Pieces3
    {
        get => _pieces3;
        set => SetAndRaiseIfChanged(ref _pieces3, value, nameof(Pieces3));
    }

    /// <summary>
    ///     Pocet kusov v baliku
    /// </summary>
    private int? _pieces3;

    #endregion

    #region Pieces4

    public int? Pieces4
    {
        get => _pieces4;
        set => SetAndRaiseIfChanged(ref _pieces4, value, nameof(Pieces4));
    }

    /// <summary>
    ///     Pocet kusov v baliku
    /// </summary>
    private int? _pieces4;

    #endregion
    #region Voucher

    public string Voucher
    {
        get => _voucher;
        set => SetAndRaiseIfChanged(ref _voucher, value, nameof(Voucher));
    }

    /// <summary>
    /// Voucher
    /// </summary>
    private string _voucher;

    public DateTime? VoucherDate
    {
        get => _voucherDate;
        set => SetAndRaiseIfChanged(ref _voucherDate, value, nameof(VoucherDate));
    }

    /// <summary>
    /// Voucher
    /// </summary>
    private DateTime? _voucherDate;
    #endregion
    #endregion



    #region SLEVOVE A BONUSOVE KALKULACIE
    /// <summary>
    ///     Ma definovane zlavovky
    /// </summary>
    public bool HasRatios { get; set; }

    /// <summary>
    ///     Hodnota zľavu
    /// </summary>
    public decimal Profit
    {
        get => _profit;
        set => SetAndRaiseIfChanged(ref _profit, value, nameof(Profit));
    }
    /// <summary>
    ///     Hodnota zľavu
    /// </summary>
    private decimal _profit;

    public decimal? StoredDiscount
    {
        get => _storedDiscount;
        set => SetAndRaiseIfChanged(ref _storedDiscount, value, nameof(StoredDiscount));
    }
    private decimal? _storedDiscount;

    public bool HasSpecialOffer
    {
        get => _hasSpecialOffer;
        set => SetAndRaiseIfChanged(ref _hasSpecialOffer, value, nameof(HasSpecialOffer));
    }
    /// <summary>
    /// Ma special offer
    /// </summary>
    private bool _hasSpecialOffer;

    /// <summary>
    ///     List zlavoviek s percentami
    /// </summary>
    public IList<Ratio> AvailableRatios { get; set; }

    #region Discounts
    /// <summary>
    ///     List zlavoviek s percentami
    /// </summary>
    public IList<SpecialOfferDetailDto> SpecialOffers
    {
        get => _specialOffers;
        set => SetAndRaiseIfChanged(ref _specialOffers, value, nameof(SpecialOffers));
    }

    /// <summary>
    ///     zlavy polozky
    /// </summary>
    private IList<SpecialOfferDetailDto> _specialOffers;
    #endregion

    /// <summary>
    ///     List cien
    /// </summary>
    public IList<ProductPriceDto> PriceHistory { get; set; }

    #region Validations

    /// <summary>
    ///     Validuje objednavku
    /// </summary>
    public bool IsValid { get; set; }
    #endregion
    #endregion

    #region Financial Bonus
    /// <summary>
    ///     Použiť do finančného bonusu
    /// </summary>
    public bool UseInFinancialBonus { get; set; }
    #endregion

    /// <summary>
    /// Compares only product, amount, cash discount, discount, free pieces and price. Any other
    /// difference, including prices other than Price, still counts as equal. item must not be null.
    /// </summary>
    public Boolean Eq(TransferOrderItemDto item)
    {
        var b = true;
        b &= ProductId == item.ProductId;
        b &= Amount == item.Amount;
        b &= CashDiscount == item.CashDiscount;
        b &= Discount == item.Discount;
        b &= FreePieces == item.FreePieces;
        b &= Price == item.Price;
        return b;
    }

    /// <summary>
    /// Copies the three lists element by element. Product, Type, Group, PrefferedRatio,
    /// StockBatches and the other references stay shared with the original.
    /// </summary>
    public TransferOrderItemDto DeepClone()
    {
        var clone = MemberwiseClone() as TransferOrderItemDto;
        // After MemberwiseClone the clone's list is the original's, so this null check is the same
        // as checking the original.
        if (clone.AvailableRatios != null)
        {
            clone.AvailableRatios = AvailableRatios.Select(x => x.DeepClone()).ToList();
        }
        if (clone.SpecialOffers != null)
        {
            clone.SpecialOffers = SpecialOffers.Select(x => x.DeepClone()).ToList();
        }
        if (clone.PriceHistory != null)
        {
            clone.PriceHistory = PriceHistory.Select(x => x.DeepClone()).ToList();
        }
        return clone;
    }

    public Guid? ItemId { get; set; }

    #region 18.07.2016 specialne zlavy

    /// <summary>
    ///     Special Offer sa zobrazuje v tabulke?
    /// </summary>
    public bool IsEnabled { get; set; }

    /// <summary>
    ///     Celkovy cisty zisk (cena bez dph, kde sa cena nasobi poctom balikov)
    /// </summary>
    public decimal TotalNetProfit
    {
        get => _totalNetProfit;
        set => SetAndRaiseIfChanged(ref _totalNetProfit, value, nameof(TotalNetProfit));
    }
    /// <summary>
    /// Celkovy cisty zisk (cena bez dph, kde sa cena nasobi poctom balikov)
    /// </summary>
    private decimal _totalNetProfit;

    public bool Visible { get; set; }

    public bool StockOut { get; set; }

    public bool IsPromoted { get; set; }

    public bool IsAddedByCalculator { get; set; }

    /// <summary>
    /// Stav na sklade
    /// </summary>
    public decimal? Stock { get; set; }

    /// <summary>
    /// Vypis vsetkych sarzi s poctom pridelenych kusov
    /// </summary>
    public List<StockBatchDto> StockBatches { get; set; }

    /// <summary>
    /// Celkova zlava
    /// </summary>
    public decimal TotalDiscount
    {
        get => _totalDiscount;
        set => SetAndRaiseIfChanged(ref _totalDiscount, value, nameof(TotalDiscount));
    }


    /// <summary>
    /// Celkova zlava
    /// </summary>
    public decimal TotalDiscount2
    {
        get => _totalDiscount2;
        set => SetAndRaiseIfChanged(ref _totalDiscount2, value, nameof(TotalDiscount2));
    }

    /// <summary>
    /// Celkova zlava
    /// </summary>
    public decimal TotalDiscount3
    {
        get => _totalDiscount3;
        set => SetAndRaiseIfChanged(ref _totalDiscount3, value, nameof(TotalDiscount3));
    }

    /// <summary>
    /// Celkova zlava
    /// </summary>
    public decimal PercentageDiscountSummary
    {
        get => _percentageDiscountSummary;
        set => SetAndRaiseIfChanged(ref _percentageDiscountSummary, value, nameof(PercentageDiscountSummary));
    }

    /// <summary>
    ///     Zlavové portfólio za nákup
    /// </summary>
    private string _calculatorMessage;

    /// <summary>
    ///     Zlavové portfólio za nákup
    /// </summary>
    public string CalculatorMessage
    {
        get => _calculatorMessage;
        set => SetAndRaiseIfChanged(ref _calculatorMessage, value, nameof(CalculatorMessage));
    }
    /// <summary>
    /// Druha zlava
    /// </summary>
    private decimal _totalDiscount;
    /// <summary>
    /// Druha alerna zlava
    /// </summary>
    private decimal _totalDiscount2;

    /// <summary>
    /// Tretia alerna zlava
    /// </summary>
    private decimal _totalDiscount3;

    /// <summary>
    /// Percenta z rozdielu zvolenej zlavy
    /// </summary>
    private decimal _percentageDiscountSummary;

    /// <summary>
    ///     Zlavové portfólio za nákup
    /// </summary>
    private string _calculatorMessage2;
    /// <summary>
    ///     Zlavové portfólio za nákup
    /// </summary>
    public string CalculatorMessage2
    {
        get => _calculatorMessage2;
        set => SetAndRaiseIfChanged(ref _calculatorMessage2, value, nameof(CalculatorMessage2));
    }

    public virtual Guid? SalesDiscountId2
    {
        get => _salesDiscountId2;
        set => SetAndRaiseIfChanged(ref _salesDiscountId2, value, nameof(SalesDiscountId2));
    }

    /// <summary>
    ///     Zlavove portfolio
    /// </summary>
    private Guid? _salesDiscountId2;

    public virtual int MaxFreePieces
    {
        get => _maxFreePieces;
        set => SetAndRaiseIfChanged(ref _maxFreePieces, value, nameof(MaxFreePieces));
    }
    /// <summary>
    /// Maximalny pocet kusov v plnej cene
    /// </summary>
    private int _maxFreePieces;
    #endregion

    /// <summary>
    /// Delivery Status Id
    /// </summary>
    public Guid? DeliveryStatusId { get; set; }

    #region 17.12.2018 Lowered price

    public decimal LoweredPrice
    {
        get => _loweredPrice;
        set => SetAndRaiseIfChanged(ref _loweredPrice, value, nameof(LoweredPrice));
    }
    private decimal _loweredPrice;

    #endregion

    #region 12.01.2020
    /// <summary>
    /// Suma finančného bonusu = bonus za zaslané kusy + bonus za autorizované a zoradené kusy
    /// </summary>
    public decimal FinancialBonus
    {
        get => _financialBonus;
        set => SetAndRaiseIfChanged(ref _financialBonus, value, nameof(FinancialBonus));
    }

    private decimal _financialBonus;
    #endregion

    #region 06.03.2020 Reset value

    public virtual bool ResetValue
    {
        get => _resetValue;
        set
        {
            // Raised even when the value does not change, unlike the other setters.
            _resetValue = value;
            RaisePropertyChanged(nameof(ResetValue));
        }
    }
    private bool _resetValue;

    /// <summary>
    /// True if any listed quantity or discount is positive or ResetValue is set. A null Pieces2
    /// compares as false. ReturnPrice, FreePiecesDiscount, Pieces3 and Pieces4 are not considered.
    /// </summary>
    public bool HasValue()
    {
        return
            Amount > 0
            || ReturnPieces > 0
            || Discount > 0
            || DiscountNoleg > 0
            || Pieces2 > 0
            || FreePieces > 0
            || CashDiscount > 0
            || ResetValue
            ;
    }

    #endregion

    #region 22.09.2021 voucher reportoval pharmacy

    public virtual bool VoucherReportedByPharmacy { get; set; }

    #endregion
}
