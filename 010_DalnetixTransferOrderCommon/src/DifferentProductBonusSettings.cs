/*
 * Configuration for the bonuses read by DifferentProductBonusCalculator; the constructor starts
 * both bonus lists empty, so empty settings grant nothing.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.TransferOrder.Common
{
    public class DifferentProductBonusSettings
    {
        public DifferentProductBonusSettings()
        {
            PriceBonuses = new List<PriceBonus>();
            ProductBonuses = new List<ProductBonus>();
        }

        public Guid ChainProfileId { get; set; }

        public List<ProductBonus> ProductBonuses { get; set; }

        public List<PriceBonus> PriceBonuses { get; set; }

        /// <summary>
        /// The calculator reads the four lists below without null checks, so each must be set. An
        /// empty AllowedTemplates means any template qualifies.
        /// </summary>
        public abstract class BaseBonus
        {           
            public Guid FreeProductId { get; set; }

            public int FreeAmount { get; set; }

            public List<Guid> AllowedDistributors { get; set; }

            public List<Guid> AllowedTemplates { get; set; }

            public List<string> AllowedPharmacyChains { get; set; }

            public List<string> RevokedPharmacyChains { get; set; }
        

            public DateTime? ValidFrom { get; set; }
           
            public DateTime? ValidTo { get; set; }
        }     

        public class ProductBonus : BaseBonus
        {
            public Guid PaidProductId { get; set; }
        
            /// <summary>
            /// Used as an integer divisor when counting earned multiples, so it must be above zero.
            /// </summary>
            public int PaidAmount { get; set; }
        }       

        public class PriceBonus : BaseBonus
        {
            public List<Guid> PaidProducts { get; set; }

            /// <summary>
            /// Divides the paid products' total value, so it must be above zero.
            /// </summary>
            public decimal MinPrice { get; set; }
        }
    }
}
