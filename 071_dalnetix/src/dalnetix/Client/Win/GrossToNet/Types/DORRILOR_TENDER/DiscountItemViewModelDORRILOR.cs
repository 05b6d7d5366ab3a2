/*
 * A grid row for a discount product item in the tender discount type, built on the base item view
 * model from the B_SNIZ_CENA namespace. Create fills the row from a G2NDiscountItemDto and
 * CreateDto writes the editable values back into a new DTO. The tender and competitor properties
 * wrap the base implementation and raise change notifications. The auction margin is derived from
 * the auction price and the auction cost price.
 */
using Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types.DORRILOR_TENDER;

public class DiscountItemViewModelDORRILOR : DiscountItemViewModelB
{
    /// <summary>
    /// The DTO takes only the values that can be edited or saved. Sales figures, the A to D prices
    /// and the min, max and average prices are not copied back.
    /// </summary>
    public override G2NDiscountItemDto CreateDto()
    {
        var dto = new G2NDiscountItemDto
        {
            Id = this.Id,
            Product = new ProductDto(this.ProductId),
            LoweredPrice = this.LoweredPrice,
            EstimatedAmount = this.EstimatedAmount,
            Note = this.Note,
            FinancialBonus = this.FinBonus,
            ExistujiciSnizenaCena = ExistujiciSnizenaCena,
            ExistujiciFinancniBonus = ExistujiciFinancniBonus,
            IsTenderApplicable = IsTenderApplicable,
            ConcurencyName = ConcurencyName,
            ConcurencyPrice = ConcurencyPrice,
            AuctionPrice = AuctionPrice,
            CostPrice = CostPrice,
        };
        // The dates are written only when present. When a date is missing, the DTO keeps its
        // default value.
        if (this.ValidFrom.HasValue)
            dto.ValidFrom = this.ValidFrom.Value.ToUtcDate();
        if (this.ValidTo.HasValue)
            dto.ValidTo = this.ValidTo.Value.ToUtcDate();
        return dto;
    }

    /// <summary>
    /// The obj argument must have a non-null Product, because the product's Name, Id and Sap are
    /// read directly.
    /// </summary>
    public static DiscountItemViewModelDORRILOR Create(G2NDiscountItemDto obj)
    {
        var vm = new DiscountItemViewModelDORRILOR
        {
            Id = obj.Id,
            ProductName = obj.Product.Name,
            ProductPrice = obj.CenaVyrobce,
            ProductId = obj.Product.Id,
            ProductSap = obj.Product.Sap,
            LoweredPrice = obj.LoweredPrice,
            FinBonus = obj.FinancialBonus,
            Sales30Days = obj.Sales30Days,
            Sales90Days = obj.Sales90Days,
            Sales180Days = obj.Sales180Days,
            CostPrice = obj.CostPrice,
            CostPriceAuction = obj.CostPriceAuction,
            EstimatedAmount = obj.EstimatedAmount,
            CenaA = obj.CenaA,
            CenaB = obj.CenaB,
            CenaC = obj.CenaC,
            CenaD = obj.CenaD,
            Note = obj.Note,
            ValidFrom = obj.ValidFrom,
            ValidTo = obj.ValidTo,
            ExistujiciSnizenaCena = obj.ExistujiciSnizenaCena,
            ExistujiciFinancniBonus = obj.ExistujiciFinancniBonus,
            IsTenderApplicable = obj.IsTenderApplicable,
            ConcurencyName = obj.ConcurencyName,
            ConcurencyPrice = obj.ConcurencyPrice,
            MtpPrice = obj.MtpPrice,
            AuctionPrice = obj.AuctionPrice,
            MinPrice = obj.MinPrice,
            MaxPrice = obj.MaxPrice,
            AvgPrice = obj.AvgPrice
        };
        return vm;
    }

    public override bool IsTenderApplicable
    {
        get { return base.IsTenderApplicable; }
        set
        {
            base.IsTenderApplicable = value;
            // The notification uses the overriding property's name, so bindings to this member are
            // refreshed after the base value is stored.
            RaisePropertyChanged(nameof(IsTenderApplicable));
        }
    }

    public override string ConcurencyName
    {
        get { return base.ConcurencyName; }
        set
        {
            base.ConcurencyName = value;
            RaisePropertyChanged(nameof(ConcurencyName));
        }
    }

    public override decimal ConcurencyPrice
    {
        get { return base.ConcurencyPrice; }
        set
        {
            base.ConcurencyPrice = value;
            RaisePropertyChanged(nameof(ConcurencyPrice));
        }
    }

    public override decimal AuctionPrice
    {
        get { return base.AuctionPrice; }
        set
        {
            base.AuctionPrice = value;
            RaisePropertyChanged(nameof(AuctionPrice));
            // The margin is computed from AuctionPrice, so its notification is raised here as
            // well. Without it, a bound margin column would show a stale value.
            RaisePropertyChanged(nameof(AuctionPriceMargin));
        }
    }

    public override decimal AuctionPriceMargin
    {
        get
        {
            // A zero auction price returns 0 instead of dividing by zero. For example, an auction
            // price of 100 and an auction cost of 80 give (100 - 80) / 100 = 0.2.
            return this.AuctionPrice == 0 ? 0m : (AuctionPrice - CostPriceAuction) / AuctionPrice;
        }
    }
}
