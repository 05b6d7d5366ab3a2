/*
 * Describes a sales discount that can point at a product group, institution, distributor, product
 * or dynamic field value. It can be a percentage, a price, a free-pieces offer or a mix, with
 * thresholds and a conditional product group. CalculatedDiscount uses only FreePieces, PaidPieces
 * and Percentage for a given quantity. Price and the from-level thresholds are stored but not used
 * in that calculation.
 */
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values
{
    public class SalesDiscountVO : BaseVO
    {
        public override string SyncName
        {
            get
            {
                return "SalesDiscount";
            }
        }


        public SalesDiscountVO()
            : base()
        { }

        public SalesDiscountVO(Guid pId)
            : base()
        {
            Id = pId;
        }

        public ProductGroupVO ProductGroup { get; set; }

        public InstitutionVO Institution { get; set; }

        public DynFldItemVO DynField { get; set; }

        public string DynFieldValue { get; set; }

        public Double? Percentage { get; set; }

        public decimal? Price { get; set; }

        public DistributorVO Distributor { get; set; }

        public string DistributorActionCode { get; set; }

        public string Name { get; set; }

        public int? FreePieces { get; set; }

        public int? PaidPieces { get; set; }

        public TypeVO DiscountType { get; set; }

        public int? PiecesFromLevel { get; set; }

        public decimal? ValueFromLevel { get; set; }

        public Boolean IsCumulative { get; set; }

        public int? ConditionalProductGroup_PiecesFromLevel { get; set; }
        public decimal? ConditionalProductGroup_ValueFromLevel { get; set; }

        public ProductGroupVO ConditionalProductGroup { get; set; }

        /// <summary>
        /// Vypote aktulny rabat pre zadany sklad produktu
        /// </summary>
        /// <param name="pieces">ObjemN zadan v kusoch</param>
        /// <returns></returns>
        public decimal CalculatedDiscount(int pieces)
        {
            // Tie napr.: 1+1; 2+1 v rmci kadho zaruen aj pecentulny rabat
            if (FreePieces != null && PaidPieces != null && PaidPieces != 0)
            {
                // Integer division counts complete paid blocks, so leftover pieces earn no free
                // pieces, and the percentage share is added on top. For 7 pieces with PaidPieces
                // 2, FreePieces 1 and Percentage 10: 7 / 2 = 3 blocks, times 1 gives 3 free, plus
                // 0.10 * 7 = 0.7, for 3.7. When FreePieces or PaidPieces is null, or PaidPieces is
                // 0, the else branch applies only the percentage and avoids dividing by zero. For
                // example, 15 percent of 20 pieces gives 3, and a null Percentage gives 0.
                return pieces / PaidPieces.Value * FreePieces.Value + Convert.ToDecimal(Percentage.HasValue ? Percentage.Value / 100 : 0) * pieces;
            }
            else
            {
                // Napr. 15%
                return 0 + Convert.ToDecimal(Percentage.HasValue ? Percentage.Value / 100 : 0) * pieces;
            }

        }

        public string Description { get; set; }

        public ProductVO Product { get; set; }

        public override string ToString()
        {
            if (!String.IsNullOrEmpty(Name))
            {
                return Name;
            }
            else
            {
                // Without a Name, shows PaidPieces and FreePieces such as "2 : 1". An unset
                // nullable prints as an empty string, so two unset values give " : ".
                return PaidPieces.ToString() + " : " + FreePieces.ToString();
            }
        }


        public Boolean DfItemValueNegative { get; set; }


    }
}
