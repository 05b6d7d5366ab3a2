/*
 * Maps a discount item between its G2NDiscountItemDto form and this editable view model, and adds
 * change notification for the tender, competitor and auction fields. Create copies the DTO into a
 * new instance, including display-only values such as sales figures, CenaA to CenaD and the min,
 * max and average prices. CreateDto sends back only the editable subset. The overridden setters
 * store the value through the base class and then raise PropertyChanged so that bound controls
 * refresh.
 */
using Dalnetix.Core;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Client.Win.GrossToNet.Types;

namespace Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA
{
    public class DiscountItemViewModelACCB : DiscountItemViewModelB
    {
        /// <summary>
        /// ExistujiciFinancniBonus is filled from ExistujiciFinancniBonus, matching the mapping in
        /// Create.
        /// </summary>
        public override G2NDiscountItemDto CreateDto()
        {
            // Product is sent as a new ProductDto built only from ProductId, so the name, SAP and
            // SUKL values read in Create are not passed back here.
            var dto = new G2NDiscountItemDto
            {
                Id = Id,
                Product = new ProductDto(ProductId),
                LoweredPrice = LoweredPrice,
                EstimatedAmount = EstimatedAmount,
                Note = Note,
                FinancialBonus = FinBonus,
                ExistujiciSnizenaCena = ExistujiciSnizenaCena,
                ExistujiciFinancniBonus = ExistujiciFinancniBonus,
                IsTenderApplicable = IsTenderApplicable,
                ConcurencyName = ConcurencyName,
                ConcurencyPrice = ConcurencyPrice,
                AuctionPrice = AuctionPrice,
                CostPrice = CostPrice
            };
            // Both dates are nullable. A missing date leaves the DTO property at its default, and
            // a set date is converted with ToUtcDate before sending.
            if (ValidFrom != null)
            {
               dto.ValidFrom = ValidFrom.Value.ToUtcDate();
            } 
            if (ValidTo != null)
            {
                dto.ValidTo = ValidTo.Value.ToUtcDate();
            }
            return dto;
        }
        /// <summary>
        /// Reads obj.Product members directly, so both obj and obj.Product must be non-null, or a
        /// NullReferenceException is thrown. Values such as Sales30Days, MtpPrice or
        /// CostPriceAuction are loaded for display and margin calculation, but CreateDto does not
        /// return them.
        /// </summary>
        public static DiscountItemViewModelACCB Create(G2NDiscountItemDto obj)
        {
            return new DiscountItemViewModelACCB
            {
                Id = obj.Id,
                ProductName = obj.Product.Name,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                ProductSap = obj.Product.Sap,
                ProductSUKL = obj.Product.Sukl,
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
        }
        /// <summary>
        /// Each of these overrides keeps storage in the base class and only adds a PropertyChanged
        /// notification after the value has been stored.
        /// </summary>
        public override bool IsTenderApplicable
        {
            get => base.IsTenderApplicable;
            set
            {
                base.IsTenderApplicable = value;
                RaisePropertyChanged(nameof(IsTenderApplicable));
            }
        }
        public override string ConcurencyName
        {
            get => base.ConcurencyName;
            set
            {
                base.ConcurencyName = value;
                RaisePropertyChanged(nameof(ConcurencyName));
            }
        }
        public override decimal ConcurencyPrice
        {
            get => base.ConcurencyPrice;
            set
            {
                base.ConcurencyPrice = value;
                RaisePropertyChanged(nameof(ConcurencyPrice));
            }
        }
        public override decimal AuctionPrice
        {
            get => base.AuctionPrice;
            set
            {
                base.AuctionPrice = value;
                RaisePropertyChanged(nameof(AuctionPrice));
                // AuctionPriceMargin is computed from AuctionPrice, so bindings to it must also be
                // told to refresh.
                RaisePropertyChanged(nameof(AuctionPriceMargin));
            }
        }
        /// <summary>
        /// Margin as a fraction of the auction price: AuctionPrice 100 and CostPriceAuction 80 give
        /// (100 - 80) / 100 = 0.2. A zero auction price returns 0 instead of throwing
        /// DivideByZeroException.
        /// </summary>
        public override decimal AuctionPriceMargin => AuctionPrice != 0 ? (AuctionPrice - CostPriceAuction) / AuctionPrice : 0;
    }
}
