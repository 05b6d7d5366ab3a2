/*
 * Maps one discount item between its DTO and an editable row, and derives pricing figures from the
 * lowered price, product price, estimated amount and sales history. Create builds a row from a
 * DTO, and CreateDto writes the editable fields back. The LoweredPrice and EstimatedAmount setters
 * raise notifications for the read-only computed properties that depend on them, so bound views
 * refresh. A row built by Create also calls RefreshItem whenever ValidFrom changes after
 * construction.
 */
using System;
using System.Reactive.Linq;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using ReactiveUI;

namespace Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA
{
    public class DiscountItemViewModelB : DiscountItemViewModelBase
    {
        /// <summary>
        /// Product is sent as a DTO built from the id alone. Validity dates are converted with
        /// ToUtcDate only when set, so an unset date leaves the DTO's default in place.
        /// </summary>
        public override G2NDiscountItemDto CreateDto()
        {
            var discountItemDto = new G2NDiscountItemDto
            {
                Id = Id,
                Product = new ProductDto(ProductId),
                LoweredPrice = LoweredPrice,
                EstimatedAmount = EstimatedAmount,
                Note = Note,
                FinancialBonus = FinBonus,
                ExistujiciSnizenaCena = ExistujiciSnizenaCena,
                ExistujiciFinancniBonus = ExistujiciFinancniBonus,
                CostPrice = CostPrice
            };
            if (ValidFrom.HasValue) discountItemDto.ValidFrom = ValidFrom.Value.ToUtcDate();
            if (ValidTo.HasValue) discountItemDto.ValidTo = ValidTo.Value.ToUtcDate();
            return discountItemDto;
        }

        public static DiscountItemViewModelB Create(G2NDiscountItemDto obj)
        {
            var vm = new DiscountItemViewModelB
            {
                Id = obj.Id,
                ProductName = obj.Product.Name,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                ProductSap = obj.Product.Sap,
                ProductSUKL = obj.Product.Sukl,
                ProductExtIdno2 = obj.Product.Idno2,
                LoweredPrice = obj.LoweredPrice,
                FinBonus = obj.FinancialBonus,
                Sales30Days = obj.Sales30Days,
                Sales90Days = obj.Sales90Days,
                Sales180Days = obj.Sales180Days,
                CostPrice = obj.CostPrice,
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
                MtpPrice = obj.MtpPrice,
                MinPrice = obj.MinPrice,
                MaxPrice = obj.MaxPrice,
                AvgPrice = obj.AvgPrice
            };
            // WhenAnyValue emits the current value when subscribed, so Skip(1) makes RefreshItem
            // run only on later changes to ValidFrom, not on the value assigned above.
            vm.WhenAnyValue(x => x.ValidFrom).Skip(1).Subscribe(_ => vm.RefreshItem());
            return vm;
        }

        /// <summary>
        /// Price thresholds used by PriceGroup.
        /// </summary>
        public decimal CenaA { get; set; }
        public decimal CenaB { get; set; }
        public decimal CenaC { get; set; }
        public decimal CenaD { get; set; }

        public override decimal LoweredPrice
        {
            get { return base.LoweredPrice; }
            set
            {
                // An unchanged value returns early, so FinBonus is not recomputed and no
                // notifications are raised.
                if (base.LoweredPrice == value) return;
                base.LoweredPrice = value;
                // FinBonus becomes the discount percentage off the product price, or 0 if either
                // price is 0; for example, ProductPrice 200 and LoweredPrice 150 give (200 - 150)
                // / 200 * 100 = 25.
                FinBonus = base.LoweredPrice == 0 || this.ProductPrice == 0 ? 0 : ((this.ProductPrice - base.LoweredPrice) / this.ProductPrice * 100);
                UiRaisePropertyChanged("NovyNet");
                UiRaisePropertyChanged("NovyGross");
                UiRaisePropertyChanged("PriceGroup");
                UiRaisePropertyChanged("LoweredPricePercentage");
                UiRaisePropertyChanged("CostPriceMargin");
            }
        }

        public override int EstimatedAmount
        {
            get { return base.EstimatedAmount; }
            set
            {
                if (base.EstimatedAmount == value) return;
                base.EstimatedAmount = value;
                UiRaisePropertyChanged("NovyNet");
            }
        }

        public override decimal LoweredPricePercentage
        {
            get
            {
                return base.LoweredPrice != 0 && this.ProductPrice != 0
                    ? (this.ProductPrice - base.LoweredPrice) / this.ProductPrice * 100 : 0;
            }
            set
            {
                // Setting LoweredPrice here also recomputes FinBonus; FinBonus is then assigned
                // the entered percentage directly. For example, ProductPrice 200 and value 25 give
                // LoweredPrice 150.
                this.LoweredPrice = this.ProductPrice * (1 - value / 100);
                FinBonus = value;
            }
        }

        public override decimal StavajiciGross
        {
            // Zero while the row has neither a lowered price nor an estimated amount; otherwise it
            // is the product price times 30-day sales.
            get { return (LoweredPrice == 0 && EstimatedAmount == 0) ? 0 : this.ProductPrice * Sales30Days; }
        }

        public override decimal NovyGross
        {
            get { return this.ProductPrice * EstimatedAmount; }
        }

        public override decimal NovyNet
        {
            get { return EstimatedAmount * LoweredPrice; }
        }

        public override decimal CostPriceMargin
        {
            get
            {
                // A fraction, not a percentage: LoweredPrice 150 and CostPrice 120 give (150 -
                // 120) / 150 = 0.2. Returns 0 when there is no lowered price, which avoids
                // dividing by zero.
                return base.LoweredPrice == 0 ? 0 : (base.LoweredPrice - CostPrice) / base.LoweredPrice;
            }
        }

        public override decimal ExistujiciFinancniBonus
        {
            get { return base.ExistujiciFinancniBonus; }
            set
            {
                base.ExistujiciFinancniBonus = value;
                RaisePropertyChanged("ExistujiciFinancniBonus");
            }
        }

        public override decimal ExistujiciSnizenaCena
        {
            // An unset (0) existing lowered price falls back to the product price, and
            // EfektivniCena picks up that fallback as well.
            get { return base.ExistujiciSnizenaCena == 0 ? this.ProductPrice : base.ExistujiciSnizenaCena; }
            set
            {
                base.ExistujiciSnizenaCena = value;
                RaisePropertyChanged("ExistujiciSnizenaCena");
            }
        }

        public override decimal EfektivniCena
        {
            get
            {
                // Applies the existing bonus as a percentage: ExistujiciSnizenaCena 200 and
                // ExistujiciFinancniBonus 10 give 200 * 90 / 100 = 180.
                return (this.ExistujiciSnizenaCena * (100 - this.ExistujiciFinancniBonus) )/ 100;
            }
        }

        public override string PriceGroup
        {
            get
            {
                // Thresholds are checked from A to D, and the first one at or below LoweredPrice
                // wins. With CenaA 180, CenaB 160 and LoweredPrice 170, A fails and B is returned.
                if (this.CenaA <= LoweredPrice) return "A";
                if (this.CenaB <= LoweredPrice) return "B";
                if (this.CenaC <= LoweredPrice) return "C";
                if (this.CenaD <= LoweredPrice) return "D";
                // Reached only when every threshold is above LoweredPrice, and the result differs
                // between a positive price and zero.
                return LoweredPrice > 0 ? "Blázníš?" : "?";
            }
        }
    }
}
