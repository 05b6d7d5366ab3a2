/*
 * Maps a discount line between G2NDiscountItemDto and an editable view model, and works out bonus
 * limits and margins from ProductPrice, CostPrice and the minimum margins. Create copies DTO
 * values in through the overridden setters, and CreateDto copies them back out. FinBonus and
 * LoweredPrice hold one value in two forms: setting either one recomputes the other in base
 * storage and raises change notifications for the margin and limit flags. DoplatekNadUhradu and
 * BonusPriDoplatku derive a new LoweredPrice from CenaTypuUhrada, a VAT divisor and the Degres
 * values.
 */
using System;

using Dalnetix.Core.Values;
using Dalnetix.GrossToNet.Contract.Dto;


namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountItemViewModel1 : B_SNIZ_CENA.DiscountItemViewModelB
    {
        
        /// <summary>
        /// Writes back only the fields listed here. Values that Create reads, such as Sales,
        /// CostPrice, CenaTypuDoplatek, CenaTypuUhrada, the Degres values and ProductVAT, are not
        /// copied into the DTO.
        /// </summary>
        public override G2NDiscountItemDto CreateDto()
        {
            return new G2NDiscountItemDto
                   {
                       Id = Id,
                       Product = new Product.Service.Contract.Dto.ProductDto
                       {
                           Id = ProductId,
                           Sap = ProductSap,
                           Name = ProductName,
                           Sukl = ProductSUKL
                       },
                       EstimatedAmount = EstimatedAmount,
                       FinancialBonus = FinBonus,
                       Note = Note,
                       LoweredPrice = LoweredPrice,
                       ValidFrom = ValidFrom,
                       ValidTo = ValidTo,
                       DoplatekNadUhradu = DoplatekNadUhradu,
                       BonusPriDoplatku = BonusPriDoplatku,
                       MinMargin1 = MinMargin1,
                       MinMargin2 = MinMargin2,
                       MaxBonus1  = MaxBonus1,
                       MaxBonus2 = MaxBonus2,
                       CenaVyrobce = ProductPrice,
                       ExistujiciGlobalneSnizenaCena = ExistujiciGlobalneSnizenaCena,
                       ExistujiciFinancniBonus = ExistujiciFinancniBonus,
                       MaxBonus1_Calculated = MaxBonus1_Calculated,
                       MaxBonus2_Calculated = MaxBonus2_Calculated,
                       RealPrice = RealPrice,
                       
                   };
        }

        /// <summary>
        /// Initializer assignments run in order, and several of them go through setters with side
        /// effects. ProductPrice is set before FinBonus, so the FinBonus setter has a price to
        /// derive LoweredPrice from.
        /// </summary>
        public static DiscountItemViewModel1 Create(G2NDiscountItemDto obj)
        {
            var retValue = new DiscountItemViewModel1
            {
                Id = obj.Id,
                ProductName = obj.Product.Name,
                ProductSap = obj.Product.Sap,
                ProductSUKL = obj.Product.Sukl,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                Sales = obj.Sales,
                EstimatedAmount = obj.EstimatedAmount,
                FinBonus = obj.FinancialBonus,
                Note = obj.Note,
                LoweredPrice = obj.LoweredPrice,
                DoplatekNadUhradu = obj.DoplatekNadUhradu,
                BonusPriDoplatku = obj.BonusPriDoplatku,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                CostPrice = obj.CostPrice,
                CenaTypuDoplatek = obj.CenaTypuDoplatek,
                CenaTypuUhrada = obj.CenaTypuUhrada,
                MinMargin1 = obj.MinMargin1,
                MinMargin2 = obj.MinMargin2,
                MaxBonus1 = obj.MaxBonus1,
                MaxBonus2 = obj.MaxBonus2,
                DegresMarzeNapocet = obj.DegresMarzeNapocet,
                DegresMarzeSazba = obj.DegresMarzeSazba,
                ProductVAT = obj.Product.Dph,
                ExistujiciGlobalneSnizenaCena = obj.ExistujiciGlobalneSnizenaCena,
                ExistujiciFinancniBonus = obj.ExistujiciFinancniBonus,
                RealPrice = obj.RealPrice
            };
            // DoplatekNadUhradu and BonusPriDoplatku overwrite LoweredPrice in their setters, and
            // they run before CenaTypuUhrada, ProductVAT and the Degres values are assigned.
            // Reassigning here restores the DTO value and recomputes FinBonus from it. For
            // example, with ProductPrice 200 and LoweredPrice 150, FinBonus becomes 25, replacing
            // obj.FinancialBonus.
            retValue.LoweredPrice = obj.LoweredPrice;
            return retValue;
        }

        /// <summary>
        /// Vypocte marzi poskytnutou dodavatelem pri splneni podminek kvuli dosazeni minimalni marze 2. stupne
        /// </summary>
        public override decimal MaxBonusWithMinimalMargin2
        {
            get
            {
                // Returns 0 when the divisor is zero, and otherwise clamps negative results to 0.
                // For example, ProductPrice 200 and MinMargin2 10 give 180, and CostPrice 144
                // gives (1 - 0.8) * 100 = 20.
                return ( ProductPrice * ( 100 - MinMargin2 ) ) == 0 ? 0m : Math.Max( ( 1 - CostPrice / ( ProductPrice * ( 100 - MinMargin2 ) / 100 ) ) * 100 , 0m );
            }
        }

        public override decimal MaxBonus2_Calculated
        {
            // Takes the lower of the computed limit and the configured cap, so 20 against a
            // MaxBonus2 of 15 gives 15.
            get { return Math.Min( MaxBonusWithMinimalMargin2, MaxBonus2 ); }
        }

        /// <summary>
        /// Vypocte marzi poskytnutou dodavatelem pri splneni podminek kvuli dosazeni minimalni marze 1. stupne
        /// </summary>
        public override decimal MaxBonusWithMinimalMargin1
        {
            get
            {
                // Works like the margin-2 limit but uses MinMargin1. The zero check divides by 100
                // here, which is zero in exactly the same cases.
                return ( ProductPrice * ( 100 - MinMargin1 ) / 100 )  == 0 ? 0m : Math.Max( ( 1 - CostPrice / ( ProductPrice * ( 100 - MinMargin1 ) / 100 ) ) * 100, 0m );
            }
        }

        public override decimal MaxBonus1_Calculated
        {
            get { return Math.Min( MaxBonusWithMinimalMargin1, MaxBonus1 ); }
        }


        /// <summary>
        /// Returns a fraction, not a percentage. For example, ProductPrice 200 and FinBonus 25 give
        /// 150, and CostPrice 120 gives 0.2. A zero divisor yields 0.
        /// </summary>
        public override decimal MarginAfterBonusApplied
        {
            get
            {
                return  ( ProductPrice * ( 1 - FinBonus / 100 ) ) == 0 ? 0m : 1 - (CostPrice / ( ProductPrice * ( 1 - FinBonus / 100 ) ) );
            }
        }

        public override decimal FinBonus
        {
            get => base.FinBonus;
            set
            {
                base.FinBonus = value;
                // Writes base.LoweredPrice directly rather than the override, so the override does
                // not recompute FinBonus back from the rounded price. For example, ProductPrice
                // 200 with value 25 gives 150.
                base.LoweredPrice = ProductPrice * ( 100 - value ) / 100;
                RaisePropertyChanged( "LoweredPrice" );
                RaisePropertyChanged( "MarginAfterBonusApplied" );
                RaisePropertyChanged( "IsFinBonusUnderMax1" );
                RaisePropertyChanged( "IsFinBonusUnderMax2" );
            }
        }

        public override decimal LoweredPrice
        {
            get => base.LoweredPrice;
            set
            {
                base.LoweredPrice = value;
                // A LoweredPrice of 0, or a ProductPrice of 0, gives a FinBonus of 0, not 100. For
                // example, 150 against 200 gives 25.
                base.FinBonus = value == 0 || ProductPrice == 0 ? 0  : ( 1m - value / ProductPrice ) * 100;
                RaisePropertyChanged( "FinBonus" );
                RaisePropertyChanged( "MarginAfterBonusApplied" );
                RaisePropertyChanged( "IsFinBonusUnderMax1" );
                RaisePropertyChanged( "IsFinBonusUnderMax2" );
            }
        }

        public override decimal DoplatekNadUhradu
        {
            get => base.DoplatekNadUhradu;
            set
            {
                base.DoplatekNadUhradu = value;
                // Assigns through the LoweredPrice override, so FinBonus is recomputed too.
                // ProductVAT falls back to 1.1 when it is null. For example, CenaTypuUhrada 100,
                // value 10, divisor 1.1, Napocet 0 and Sazba 25 give 100 / 1.25 = 80.
                // BonusPriDoplatku is not applied here.
                LoweredPrice = ( ( CenaTypuUhrada + value ) / ( ProductVAT ?? 1.1M ) - DegresMarzeNapocet ) / ( 1 + DegresMarzeSazba / 100 );
            }
        }

        public override decimal BonusPriDoplatku
        {
            get => base.BonusPriDoplatku;
            set
            {
                base.BonusPriDoplatku = value;
                // Uses the same base price as the DoplatekNadUhradu setter, reduced by value
                // percent. For example, 80 with value 10 gives 72.
                LoweredPrice = ( ( CenaTypuUhrada + DoplatekNadUhradu ) / ( ProductVAT ?? 1.1M ) - DegresMarzeNapocet ) / ( 1 + DegresMarzeSazba / 100 ) * ( 100 - value ) / 100;                
            }
        }

        /// <summary>
        /// Read by the DoplatekNadUhradu and BonusPriDoplatku setters. These properties raise no
        /// notification themselves.
        /// </summary>
        public decimal         DegresMarzeSazba { get; set; }
        public decimal         DegresMarzeNapocet { get; set; }
        /// <summary>
        /// Re-evaluated when the FinBonus or LoweredPrice setters raise their names. Changes to
        /// margins or CostPrice raise nothing here.
        /// </summary>
        public bool            IsFinBonusUnderMax1 => FinBonus <= MaxBonus1_Calculated;
        public bool            IsFinBonusUnderMax2 => FinBonus <= MaxBonus2_Calculated;

        public override decimal ExistujiciFinancniBonus
        {
            get => base.ExistujiciFinancniBonus;
            set
            {
                base.ExistujiciFinancniBonus = value;
                RaisePropertyChanged("ExistujiciFinancniBonus");
            }
        }

        public override decimal ExistujiciGlobalneSnizenaCena
        {
            get => base.ExistujiciGlobalneSnizenaCena;
            set
            {
                base.ExistujiciGlobalneSnizenaCena = value;
                RaisePropertyChanged("ExistujiciGlobalneSnizenaCena");
            }
        }

		        /// <summary>
		        /// Raises its notification through UiRaisePropertyChanged, unlike the other setters
		        /// in this class.
		        /// </summary>
		        public override decimal RealPrice
		        {
		            get => base.RealPrice;
		            set
		            {
		                base.RealPrice = value;
		                UiRaisePropertyChanged("RealPrice");
		            }
		        }
    }
}
