using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    /// <summary>
    /// Shallow-cloned; Product and SalesByDistributor are shared between copies.
    /// </summary>
    public class G2NDiscountItemDto : ObjectWithIdDto
    {
        public ProductDto Product { get; set; }

        public Guid? DistributorId { get; set; }

        public String DistributorInstitutionCode { get; set; }

        public decimal LoweredPrice { get; set; }

        public decimal FinancialBonus { get; set; }

        public decimal BonusAbsolut { get; set; }

        public decimal MarketShare { get; set; }

        public int EstimatedAmount { get; set; }

        public int Amount { get; set; }

        public String Note { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }

        public virtual decimal MaxBonus1 { get; set; }
        public virtual decimal MinMargin1 { get; set; }
        public virtual decimal MaxBonus2 { get; set; }
        public virtual decimal MinMargin2 { get; set; }

        public decimal MaxBonus1_Calculated { get; set; }
        public decimal MaxBonus2_Calculated { get; set; }

        public decimal DoplatekNadUhradu { get; set; }

        public decimal BonusPriDoplatku { get; set; }


        public virtual bool IsTenderApplicable { get; set; }
        public virtual string ConcurencyName { get; set; }
        public virtual decimal ConcurencyPrice { get; set; }
        public virtual decimal AuctionPrice { get; set; }

        /// <summary>
        /// Margin as a fraction of auction price; price 100 with cost 80 gives 0.2, and a zero
        /// price gives 0 instead of dividing by zero.
        /// </summary>
        public virtual decimal AuctionPriceMargin
        {
            get { return AuctionPrice != decimal.Zero ? (AuctionPrice - CostPrice) / AuctionPrice : decimal.Zero; }
        }

        public decimal Sales { get; set; }

        public decimal Gross { get; set; }

        public decimal SalesAveragePrice { get; set; }

        /// <summary>
        /// sales na minuly rok v cene zmluvy G2N
        /// alebo bez stlacanej ceny bez odpustov
        /// 
        /// Sales iba v cene zmluvy, bez odpustov
        /// </summary>
        public decimal SalesData_G2N { get; set; }

        /// <summary>
        /// sales na minuly rok v cene zmluvy FinBonus
        /// alebo aktualna cena bez odpustov
        /// 
        /// Sales iba v cene zmluvy + applikovane odpusty = cisto pre zobrazovanie v UI
        /// </summary>
        public decimal SalesData_FinBonus { get; set; }

        /// <summary>
        /// sales za poslednych 30 dni z predaja distributora
        /// </summary>
        public decimal Sales30Days { get; set; }

        /// <summary>
        /// sales za poslednych 90 dni z predaja distributora
        /// </summary>
        public decimal Sales90Days { get; set; }

        /// <summary>
        /// sales za poslednych 180 dni z predaja distributora
        /// </summary>
        public decimal Sales180Days { get; set; }

        public decimal SalesPreviousYear { get; set; }

        public decimal GrossPreviousYear { get; set; }

        /// <summary>
        /// Nakupni cena (PP CENA)
        /// </summary>
        public decimal CostPrice { get; set; }

        public decimal CostPriceAuction { get; set; }

        public decimal MtpPrice { get; set; }

        /// <summary>
        /// Skutocna nakupna cena vyrobcu
        /// </summary>
        public decimal RealPrice { get; set; }

        [ObsoleteAttribute("Obsolete", false)]
        public decimal CenaVyrobce { get; set; }

        [ObsoleteAttribute("Obsolete", false)]
        public decimal CenaA { get; set; }

        [ObsoleteAttribute("Obsolete", false)]
        public decimal CenaB { get; set; }

        [ObsoleteAttribute("Obsolete", false)]
        public decimal CenaC { get; set; }

        [ObsoleteAttribute("Obsolete", false)]
        public decimal CenaD { get; set; }

        public decimal ExistujiciSnizenaCena { get; set; }
        public decimal ExistujiciFinancniBonus { get; set; }

        public decimal MinPrice { get; set; }
        public decimal MaxPrice { get; set; }
        public decimal AvgPrice { get; set; }

        public List<G2NDiscountItemSaleDto> SalesByDistributor { get; set; }

        public virtual decimal ExistujiciGlobalneSnizenaCena { get; set; }
        public decimal MaxBonusWithMinimalMargin { get; set; }
        public decimal MinimalMargin { get; set; }
        public decimal MarginAfterBonusApplied { get; set; }
        public decimal CenaTypuDoplatek { get; set; }
        public decimal CenaTypuUhrada { get; set; }

        public decimal DegresMarzeSazba { get; set; }
        public decimal DegresMarzeNapocet { get; set; }

        public bool IsImported { get; set; }

        /// <summary>
        /// Means imported items of the type whose discount will be ended during end activity in BulkImporter.
        /// </summary>
        public bool IsEndingOtherItem { get; set; }

        public Guid TransferOrderValueId { get; set; } //identifikator pre t.ordery zadavane na prave riadky v g2n    

        public Guid WarehouseTransactionItemId { get; set; } //identifikator pre skladove dokumenty zadavane na prave riadky v g2n

        /// <summary>
        /// Shallow copy; reference-typed members point to the same objects as the original.
        /// </summary>
        public G2NDiscountItemDto Clone()
        {
            return (G2NDiscountItemDto)MemberwiseClone(); ;
        }
    }
}
