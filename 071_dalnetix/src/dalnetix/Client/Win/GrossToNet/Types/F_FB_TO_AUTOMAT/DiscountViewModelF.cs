/*
 * Holds an item row and a discount view model. DiscountItemViewModelF derives its turnover figures
 * from price, amount, the existing reduced price or financial bonus, and a per-item conditional
 * bonus, and raises notifications for dependent totals when an input changes. DiscountViewModelF
 * is built through FillViewModel and adds checks for Bonus, DistributorNumber and Date to the
 * inherited validation. It checks Bonus against the selected template's tiered boundaries.
 */
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Client.Win.GrossToNet.Types.E_FB_TO_APPROVE;
using Dalnetix.EnumerationTables;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Client.Win.GrossToNet.Types.F_FB_TO_AUTOMAT
{
    public class DiscountItemViewModelF : DiscountItemViewModelBase
    {
        private decimal _bonusNaPodmince;
        /// <summary>
        /// Only Id, product, LoweredPrice and Amount go back into the DTO. The sales figures and
        /// the Existujici values are read in Create but not written out.
        /// </summary>
        public override G2NDiscountItemDto CreateDto()
        {
            return new G2NDiscountItemDto
            {
                Id = Id,
                Product = new ProductDto(ProductId),
                LoweredPrice = LoweredPrice,
                Amount = Amount
            };
        }

        public static DiscountItemViewModelF Create(G2NDiscountItemDto obj)
        {
            // ProductPrice is taken from CenaVyrobce, and BonusNaPodmince starts at zero because
            // it is not mapped from the DTO.
            return new DiscountItemViewModelF
            {
                Id = obj.Id,
                ProductSap = obj.Product.Sap,
                ProductName = obj.Product.Name,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                Sales30Days = obj.Sales30Days,
                Sales90Days = obj.Sales90Days,
                Sales180Days = obj.Sales180Days,
                Amount = obj.Amount,
                ExistujiciSnizenaCena = obj.ExistujiciSnizenaCena,
                ExistujiciFinancniBonus = obj.ExistujiciFinancniBonus
            };
        }

        public override int Amount
        {
            get { return base.Amount; }
            set
            {
                // The equality guard avoids redundant notifications. All three turnover values
                // depend on Amount, so each is raised.
                if (base.Amount == value) return;
                base.Amount = value;
                RaisePropertyChanged("ObratCV");
                RaisePropertyChanged("ObratNet");
                RaisePropertyChanged("ObratFb");
            }
        }


        public override decimal ObratCV
        {
            get { return ProductPrice * Amount; }
        }

        public override decimal ObratNet
        {
            get
            {
                // A nonzero existing reduced price overrides the bonus path. For example, with
                // price 100 and amount 10, ObratCV is 1000: a reduced price of 80 gives 800, and
                // otherwise a financial bonus of 5 with BonusNaPodmince 0.02 gives 1000 × 0.95 +
                // 20 = 970.
                if (ExistujiciSnizenaCena != 0)
                {
                    return ExistujiciSnizenaCena * Amount;
                }
                return (ObratCV * ((100 - ExistujiciFinancniBonus) / 100)) + ObratFb;
            }
        }

        public decimal BonusNaPodmince
        {
            get { return _bonusNaPodmince; }
            set 
            {
                if (value == _bonusNaPodmince) return;
                _bonusNaPodmince = value;
                RaisePropertyChanged("ObratFb");
                RaisePropertyChanged("ObratNet");
            }
        }
        public override decimal ObratFb
        {
            // BonusNaPodmince is applied as a plain factor, not divided by 100, unlike
            // ExistujiciFinancniBonus in ObratNet.
            get { return ObratCV * BonusNaPodmince; }
        }
    }

    public class DiscountViewModelF : DiscountViewModelE
    {
        public static DiscountViewModelF Create(G2NDiscountDto obj)
        {
            var vm = new DiscountViewModelF();
            vm.FillViewModel(obj);
            return vm;
        }

        protected override IEnumerable<string> ValidatedColums
        {
            get
            {
                // Union drops duplicate names, so a column the base already lists appears only
                // once.
                return base.ValidatedColums.Union(new[] { "Bonus", "DistributorNumber", "Date" }).ToArray();
            }
        }

        public override string this[string columnName]
        {
            get
            {
                if (columnName == "Bonus")
                {
                    // The 0–100 range is checked before any template tier.
                    if (Bonus > 100 || Bonus < 0)
                    {
                        return "Bonus musí být mezi 0 a 100%";
                    }
                    
                    if (SelectedTemplate != null && SelectedTemplate.Boundaries != null)
                    {
                        // The boundaries are walked in ascending MinAmount order, and the first
                        // tier whose range contains VyseZakladuFb sets the cap, with both ends
                        // inclusive. With tiers (0, cap 2) and (1000, cap 5), a base of 1500 caps
                        // at 5, while a base of exactly 1000 already matches the first tier and
                        // caps at 2. A base below every MinAmount matches no tier and passes.
                        var bonusBoundaries = SelectedTemplate.Boundaries.OrderBy(b => b.MinAmount).GetEnumerator();
                        if (!bonusBoundaries.MoveNext())
                        {
                            return string.Empty;
                        }

                        G2NTemplateBoundaryDto minBoundary;
                        G2NTemplateBoundaryDto nextBoundary;
                        do
                        {
                            minBoundary = bonusBoundaries.Current;
                            nextBoundary = null;
                            if (bonusBoundaries.MoveNext())
                            {
                                nextBoundary = bonusBoundaries.Current;
                            }
                            if (Summary.VyseZakladuFb >= minBoundary.MinAmount && (nextBoundary == null || Summary.VyseZakladuFb <= nextBoundary.MinAmount))
                            {
                                if (Bonus > minBoundary.Bonus)
                                {
                                    return string.Format("Bonus musí být mezi 0 a {0:N2}%", minBoundary.Bonus);
                                }
                                return string.Empty;
                            }
                        } while (nextBoundary != null);
                    }
                    return string.Empty;
                }
                // Columns other than Bonus fall through to the inherited validation.
                return base[columnName];
            }
        }
    }


}
