/*
 * Models one discount line of the financial-bonus kind: it turns a product price and a percentage
 * bonus into a lowered price, net totals, a margin and a price-group letter. Setting FinBonus
 * recomputes LoweredPrice and raises change notices for the columns that depend on it. Setting
 * CVpoFB works the other way and derives the bonus from a target price. Create builds the view
 * model from a transfer object and CreateDto maps it back.
 */
using System;
using System.Reactive.Linq;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.GrossToNet.Contract.Dto;
using ReactiveUI;

namespace Dalnetix.Client.Win.GrossToNet.Types.D_FIN_BONUS;

public class DiscountItemViewModelD : DiscountItemViewModelBase
{
    private decimal _existujiciFinancniBonus = 0M;

    public decimal CenaA { get; set; }
    public decimal CenaB { get; set; }
    public decimal CenaC { get; set; }
    public decimal CenaD { get; set; }


    public override int EstimatedAmount
    {
        get => base.EstimatedAmount;
        set
        {
            base.EstimatedAmount = value;

            // NovyNet is the only derived value here that depends on the estimate, so it is the
            // only one refreshed.
            UiRaisePropertyChanged(nameof(NovyNet));
        }
    }

    public override decimal FinBonus
    {
        get => base.FinBonus;
        set
        {
            base.FinBonus = value;
            // For example, ProductPrice 200 and FinBonus 10 give LoweredPrice 180.
            LoweredPrice = ProductPrice*(1-FinBonus/100);
            UiRaisePropertyChanged(nameof(FinBonus));
            UiRaisePropertyChanged(nameof(CVpoFB));
            UiRaisePropertyChanged(nameof(NovyNet));
            UiRaisePropertyChanged(nameof(PriceGroup));
            UiRaisePropertyChanged(nameof(CostPriceMargin));
        }
    }

    public override decimal CVpoFB
    {
        get => ProductPrice * (1 - FinBonus / 100);

        set
        {
            // Inverts the bonus formula: price 200 and target 150 give a bonus of 25. A zero or
            // negative price yields 0 and avoids division by zero.
            this.FinBonus = (ProductPrice > 0 ? 100 - (value / ProductPrice) * 100 : 0);
            // Runs after the FinBonus setter has recomputed LoweredPrice, so the exact entered
            // value replaces the recomputed one.
            this.LoweredPrice = value;
        }
    }
    
    /// <summary>
    /// Yields zero while neither a bonus nor an estimate has been entered; otherwise it is the
    /// price times the 30-day sales.
    /// </summary>
    public override decimal StavajiciGross => FinBonus == 0 && EstimatedAmount == 0 ? 0M : ProductPrice * Sales30Days;
    public override decimal NovyGross => ProductPrice * EstimatedAmount;
    public override decimal NovyNet => ProductPrice * (1-FinBonus/100) * EstimatedAmount;
    
    /// <summary>
    /// A fraction of the lowered price: lowered 180 and cost 135 give 0.25. A zero lowered price
    /// returns 0 instead of dividing by zero.
    /// </summary>
    public override decimal CostPriceMargin => LoweredPrice == 0 ? 0M : ((LoweredPrice - CostPrice) / LoweredPrice);

    public override decimal ExistujiciFinancniBonus
    {
        get => _existujiciFinancniBonus;
        set => this.RaiseAndSetIfChanged(ref _existujiciFinancniBonus, value);
    }

    public override decimal ExistujiciSnizenaCena
    {
        // A stored zero is treated as unset and falls back to the product price.
        get => base.ExistujiciSnizenaCena== 0? ProductPrice : base.ExistujiciSnizenaCena;
        set
        {
            base.ExistujiciSnizenaCena = value;
            RaisePropertyChanged(nameof(ExistujiciSnizenaCena));
        }
    }

    /// <summary>
    /// For example, 200 with an existing bonus of 10 gives 180.
    /// </summary>
    public override decimal EfektivniCena => this.ExistujiciSnizenaCena * (100 - this.ExistujiciFinancniBonus) / 100;

    public override string PriceGroup
    {
        get
        {
            // The first threshold not above the lowered price wins. With CenaA 190, CenaB 170 and
            // lowered 180, the result is "B". A positive price below every threshold gets the
            // special text, and a zero or negative price gets "?".
            if (CenaA <= LoweredPrice) return "A";
            if (CenaB <= LoweredPrice) return "B";
            if (CenaC <= LoweredPrice) return "C";
            if (CenaD <= LoweredPrice) return "D";
            if (0 < LoweredPrice) return "Blázníš?";
            return "?";
        }
    }

    public override bool IsEditable
    {
        get => base.IsEditable;
        set
        {
            // Assigns only on an actual change, so an unchanged value does not reach the base
            // setter.
            if (base.IsEditable != value)
            {
                base.IsEditable = value;
            }
        }
    }

    public override bool IsSuperUser
    {
        get => base.IsSuperUser;
        set
        {
            if (base.IsSuperUser != value)
            {
                base.IsSuperUser = value;
            }
        }
    }

    public override G2NDiscountItemDto CreateDto() =>
        new G2NDiscountItemDto
        {
            Id = Id,
            Product = new Product.Service.Contract.Dto.ProductDto(ProductId),
            LoweredPrice = LoweredPrice,
            EstimatedAmount = EstimatedAmount,
            FinancialBonus = FinBonus,
            Note = Note,
            ExistujiciSnizenaCena = this.ExistujiciSnizenaCena,
            ExistujiciFinancniBonus = this.ExistujiciFinancniBonus,
            ValidFrom = ValidFrom?.ToUtcDate(),
            ValidTo = ValidTo?.ToUtcDate(),
            CostPrice = CostPrice
        };

    public static DiscountItemViewModelD Create(G2NDiscountItemDto obj)
    {
        // Initializers run in order, so the FinBonus assignment recomputes LoweredPrice and
        // replaces the value copied from the transfer object.
        var vm = new DiscountItemViewModelD
        {
            Id = obj.Id,
            ProductName = obj.Product.Name,
            ProductSap = obj.Product.Sap,
            ProductSUKL = obj.Product.Sukl,
            ProductExtIdno2 = obj.Product.Idno2,
            ProductPrice = obj.CenaVyrobce,
            ProductId = obj.Product.Id,
            LoweredPrice = obj.LoweredPrice,
            Sales30Days = obj.Sales30Days,
            Sales90Days = obj.Sales90Days,
            Sales180Days = obj.Sales180Days,
            EstimatedAmount = obj.EstimatedAmount,
            CenaA = obj.CenaA,
            CenaB = obj.CenaB,
            CenaC = obj.CenaC,
            CenaD = obj.CenaD,
            FinBonus = obj.FinancialBonus,
            Note = obj.Note,
            ValidFrom = obj.ValidFrom,
            ValidTo = obj.ValidTo,
            CostPrice = obj.CostPrice,
            ExistujiciSnizenaCena = obj.ExistujiciSnizenaCena,
            ExistujiciFinancniBonus = obj.ExistujiciFinancniBonus,
            MtpPrice = obj.MtpPrice,   
            MinPrice = obj.MinPrice,   
            MaxPrice = obj.MaxPrice,
            AvgPrice = obj.AvgPrice
        };

        // Skip(1) drops the current value that WhenAnyValue emits on subscription, so RefreshItem
        // runs only on later ValidFrom changes.
        vm.WhenAnyValue(x => x.ValidFrom).Skip(1).Subscribe(_ => {vm.RefreshItem();});
        return vm;
    }
}
