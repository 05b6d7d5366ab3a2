/*
 * Item view model for one product line of a gross-to-net discount, converting between
 * G2NDiscountItemDto and bindable properties. Sales, LoweredPrice, Amount and FinBonus feed
 * derived figures (NovyGross, NovyNet, FinBonusDleSD, Korekce), and each setter raises change
 * notifications for the figures that depend on it. BonusAbsolut and FinBonus are kept consistent
 * with each other through the FinBonus, Amount and G2NKorekce setters. Setting G2NKorekce also
 * spreads the new absolute bonus over the per-distributor sales rows, in proportion to their
 * originally loaded discounts. Create builds an instance from a DTO, and CreateDto writes one
 * back.
 */
using Dalnetix.Client.Win.GrossToNet.Types.Q_FIN_BONUS_KOREKCE;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using welvolor.dalnetix.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountItemViewModel0 : DiscountItemViewModelQ
    {
        /// <summary>
        /// Starts as an empty list, and Create replaces it with the DTO rows or with another empty
        /// list.
        /// </summary>
        List<SalesViewModel> _SalesByDistributor = new List<SalesViewModel>();
        public List<SalesViewModel> SalesByDistributor
        {
            get
            {
                return _SalesByDistributor;
            }
            set
            {
                _SalesByDistributor = value;
                UiRaisePropertyChanged(nameof(SalesByDistributor));
            }
        }

        decimal _sales;
        public override decimal Sales
        {
            get
            {
                return _sales;
            }
            set
            {
                _sales = value;
                // Raises the figures computed from Sales along with Sales itself, so bound totals
                // refresh.
                UiRaisePropertyChanged(nameof(Sales));
                UiRaisePropertyChanged(nameof(NovyGross));
                UiRaisePropertyChanged(nameof(G2N));
                UiRaisePropertyChanged(nameof(Korekce));
            }
        }
        public override decimal Korekce
        {
            // Sum of the stored G2N value and the current absolute bonus, since G2NKorekce returns
            // BonusAbsolut.
            get { return G2N + G2NKorekce; }
        }
        public override decimal FinBonusDleSD
        {
            get
            {
                // Percentage of G2N against the new gross, with the sign flipped: G2N -50,
                // LoweredPrice 10 and Sales 20 give 50 / 200 * 100 = 25. A zero or negative gross
                // returns 0, which also avoids dividing by zero.
                if (LoweredPrice * Sales > 0)
                    return -G2N / (LoweredPrice * Sales) * 100;
                else
                    return 0;
            }
        }

        public override decimal NovyGross
        {
            get { return LoweredPrice * Sales; }
        }
        public override decimal NovyNet
        {
            // Net is the new gross less the absolute bonus.
            get { return LoweredPrice * Sales - BonusAbsolut; }
        }

        decimal _G2N;
        public override decimal G2N
        {
            get { return _G2N; }
            set
            {
                _G2N = value;
                UiRaisePropertyChanged(nameof(G2N));
                UiRaisePropertyChanged(nameof(FinBonusDleSD));
                UiRaisePropertyChanged(nameof(Korigovano));
                UiRaisePropertyChanged(nameof(Korekce));
            }
        }

        /// <summary>
        /// Exposes BonusAbsolut under another name. Setting it rederives FinBonus and redistributes
        /// the bonus across the distributors.
        /// </summary>
        public override decimal G2NKorekce
        {
            get { return BonusAbsolut; }
            set
            {
                BonusAbsolut = value;
                if (LoweredPrice * Amount != 0)
                {
                    // Assigning through the FinBonus setter also recomputes BonusAbsolut from the
                    // new percentage, which lands back on value up to rounding: LoweredPrice 50,
                    // Amount 10 and value 100 give FinBonus 20, then 50 * 20 / 100 * 10 = 100.
                    // With a zero base, FinBonus keeps its old value but BonusAbsolut still holds
                    // value.
                    FinBonus = 100 * value / (LoweredPrice * Amount);
                }
                UiRaisePropertyChanged(nameof(FinBonus));
                UiRaisePropertyChanged(nameof(NovyNet));
                UiRaisePropertyChanged(nameof(Korigovano));
                UiRaisePropertyChanged(nameof(Korekce));


                if (SalesByDistributor != null)
                {
                    // Shares are weighted by the originally loaded discounts, not the current
                    // ones, so repeated edits don't compound: originals 30 and 70 with value 200
                    // give 60 and 140.
                    var totalG2NDiscount = SalesByDistributor.Sum(x => x.G2NDiscountOriginal);

                    foreach (var saleByDist in SalesByDistributor)
                    {
                        if (totalG2NDiscount != 0)
                        {
                            saleByDist.G2NDiscount = value / totalG2NDiscount * saleByDist.G2NDiscountOriginal;
                        }
                        else
                        {
                            // When the originals sum to zero there is nothing to weight by, so
                            // every distributor gets zero.
                            saleByDist.G2NDiscount = 0;
                        }
                    }

                }
            }
        }

        public bool Korigovano
        {
            // True when the absolute bonus differs from the stored G2N value.
            get { return G2N != G2NKorekce; }
        }

        public override decimal FinBonus
        {
            get
            {
                return base.FinBonus;
            }

            set
            {
                base.FinBonus = value;
                // BonusAbsolut = price * percentage / 100 * amount, e.g. 50 * 20 / 100 * 10 = 100.
                BonusAbsolut = (LoweredPrice * FinBonus / 100) * Amount;
                UiRaisePropertyChanged(nameof(FinBonus));
                UiRaisePropertyChanged(nameof(G2NKorekce));
                UiRaisePropertyChanged(nameof(NovyNet));
            }
        }

        public override int Amount
        {
            get
            {
                return base.Amount;
            }
            set
            {
                base.Amount = value;
                // A new amount rescales the absolute bonus at the unchanged percentage.
                BonusAbsolut = (LoweredPrice * FinBonus / 100) * Amount;
                UiRaisePropertyChanged(nameof(NovyNet));
                UiRaisePropertyChanged(nameof(G2NKorekce));
                UiRaisePropertyChanged(nameof(Korekce));
            }
        }

        public override bool IsSuperUser
        {
            get
            {
                return base.IsSuperUser;
            }
            set
            {
                // An equal value stops here and never reaches the base setter.
                if (base.IsSuperUser == value)
                {
                    return;
                }
                base.IsSuperUser = value;
            }
        }

        public override decimal LoweredPrice
        {
            get
            {
                // An unset (zero) lowered price falls back to the product price, so the derived
                // figures use the product price until a lower one is entered.
                if (base.LoweredPrice == 0)
                {
                    return ProductPrice;
                }
                return base.LoweredPrice;
            }
            set
            {
                // Compared with the stored base value, not with the fallback, so assigning the
                // product price while unset still stores it.
                if (value == base.LoweredPrice)
                    return;

                base.LoweredPrice = value;
            }
        }

        /// <summary>
        /// Copies the editable fields and the per-distributor rows into a DTO for the server; the
        /// rows carry the current, redistributed G2NDiscount.
        /// </summary>
        public override G2NDiscountItemDto CreateDto()
        {
            return new G2NDiscountItemDto
            {
                Id = Id,
                Product = new ProductDto(ProductId),
                Sales = this.Sales,
                Amount = this.Amount,
                FinancialBonus = this.FinBonus,
                Note = this.Note,
                LoweredPrice = this.LoweredPrice,
                ValidFrom = this.ValidFrom,
                ValidTo = this.ValidTo,
                BonusAbsolut = this.BonusAbsolut,
                SalesByDistributor = SalesByDistributor.Select(x => new G2NDiscountItemSaleDto
                {
                    DistributorId = x.DistributorId,
                    Volume = x.Volume,
                    Sales = x.Sales,
                    G2NDiscount = x.G2NDiscount
                }).ToList()
            };
        }

        /// <summary>
        /// Initializer setters run in the listed order, so the later BonusAbsolut assignment
        /// overwrites whatever the Amount and FinBonus setters computed, and the stored absolute
        /// bonus wins. Checked is true only for items that already have an id, and a null
        /// SalesByDistributor becomes an empty list.
        /// </summary>
        public static DiscountItemViewModel0 Create(G2NDiscountItemDto obj)
        {
            return new DiscountItemViewModel0
            {
                Id = obj.Id,
                ProductName = obj.Product.Name,
                ProductSap = obj.Product.Sap,
                ProductSUKL = obj.Product.Sukl,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                Sales = obj.Sales,
                Amount = obj.Amount,
                FinBonus = obj.FinancialBonus,
                Note = obj.Note,
                LoweredPrice = obj.LoweredPrice,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                G2N = obj.SalesData_G2N,
                BonusAbsolut = obj.BonusAbsolut,
                Checked = obj.Id != Guid.Empty,
                CostPrice = obj.CostPrice,
                SalesByDistributor = obj.SalesByDistributor != null ? obj.SalesByDistributor.Select(x => new SalesViewModel(
                    x.DistributorId,
                    x.Sales,
                    x.Volume,
                    x.G2NDiscount
                    )
                    ).ToList() : new List<SalesViewModel>(),
                MtpPrice = obj.MtpPrice
            };
        }
    }
}
