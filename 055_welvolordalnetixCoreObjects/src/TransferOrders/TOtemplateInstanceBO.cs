/*
 * Wraps one transfer-order instance value object with its product, present and discount lines, and
 * derives the order's money and piece totals from those lines. Most Summary_ properties need
 * TOvaluesProducts set and Values.TOtemplate loaded with its FSM type. For TO_FSMTYPE_ANEXO
 * instances that have a ParentInstanceBO, several totals also add the parent's figures, following
 * the parent chain. Loading, saving, deleting and searching go through the TOtemplateInstanceDO
 * singleton. Save assigns an order number before writing, and SaveWithItems writes the instance
 * and its lines inside one transaction scope.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Spring.Validation;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql.TransferOrders;
using welvolor.dalnetix.Core.Objects.StaticLists;

using dalnetix.Core.Values.Warehouse;
using dalnetix.Core.Objects.Warehouse;
using System.Data;

namespace welvolor.dalnetix.Core.Objects.TransferOrders
{
	public class TOtemplateInstanceBO : IBusinessObject
	{

		/// <summary>
		/// Starts as an empty value object, so Values is not null unless a caller assigns null
		/// through the setter.
		/// </summary>
		private TOtemplateInstanceVO _vo = new TOtemplateInstanceVO();
		/// <summary>
		/// Backing field for MS; it stays null until MS is first read.
		/// </summary>
		welvolor.dalnetix.Core.Values.TransferOrder.TransferOrdersModuleSetting _ms;
		/// <summary>
		/// The settings are created and loaded on first access.
		/// </summary>
		private welvolor.dalnetix.Core.Values.TransferOrder.TransferOrdersModuleSetting MS { 
			get {
				  // The settings object is created and filled through ModuleSettingBO.FindByKey
				  // once per business object, and later reads reuse it.
				  if (_ms == null) {
		          	_ms = new welvolor.dalnetix.Core.Values.TransferOrder.TransferOrdersModuleSetting();
		          	new ModuleSettingBO( _ms).FindByKey( _ms.SettingsKey);
				  }
				  return _ms;
			}
		}

		public TOtemplateInstanceBO() : base() {}

        public TOtemplateInstanceBO(welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceVO pVO)
			: base()
		{
			// A null argument is replaced by an empty value object, so the wrapper always starts
			// with something to work on.
			_vo = pVO ?? new welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceVO();
		}

		public TOtemplateInstanceVO Values
		{
			get { return _vo; }
			set { _vo = value; }
		}

		/// <summary>
		/// Returns the same object as Values, typed as IValueObject for code that works with any
		/// business object.
		/// </summary>
		public IValueObject ValuesVO
		{
			get { return _vo; }
		}

		/// <summary>
		/// The annex branches of the Summary_ totals add this parent's totals to their own, and the
		/// parent may have a parent of its own.
		/// </summary>
		public welvolor.dalnetix.Core.Objects.TransferOrders.TOtemplateInstanceBO ParentInstanceBO {get; set;}

		/// <summary>
		/// Source of nearly every Summary_ figure and saved unconditionally by SaveWithItems, so it
		/// must be assigned first; LINQ Sum on a null list throws ArgumentNullException.
		/// </summary>
		public List<welvolor.dalnetix.Core.Values.TransferOrder.TOValueVO> TOvaluesProducts { get; set; }

		/// <summary>
		/// May be null; SaveWithItems skips it then, but Summary_PresentsValue does not.
		/// </summary>
		public List<welvolor.dalnetix.Core.Values.TransferOrder.TOValueVO> TOvaluesPresents { get; set; }

		/// <summary>
		/// May be null; SaveWithItems then saves no discount lines.
		/// </summary>
		public List<welvolor.dalnetix.Core.Values.TransferOrder.TOValueVO> TOvaluesDiscounts { get; set; }

        public string StateShiftParameter { get; set; }

        public Dictionary<ProductVO, int> PrefillValues { get; set; }

		public InstitutionVO PrefillInstitution { get; set; }

		public DateTime PrefillDate { get; set; }

		public DistributorVO PrefillDistributor { get; set; }
		
		public string PrefillExternalId { get; set; }

		public decimal? Profitability
		{
			// Pass-through to the value object, so a change here is saved with the instance.
			get { return this.Values.Profitability; }
			set { this.Values.Profitability = value; }
		}

		public decimal PointsCalculated
		{
			get { return this.Values.PointsCalculated; }
			set { this.Values.PointsCalculated = value; }
		}

		public bool SelectedTemplateChanged { get; set; }

		public decimal Summary_ToPharmacyValue
		{
			get {
				// An annex with a parent adds the parent's value, so the result covers the whole
				// chain up to the root order.
				if (Values.TOtemplate.TOtemplateFSMType.TypeKey == "TO_FSMTYPE_ANEXO" && this.ParentInstanceBO != null) {
					// Unit price is the line's own Price, else the item's Price, else 0. For
					// example, Price null, item price 10 and Value 3 give 30.
					return TOvaluesProducts.Sum(w=>((w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.Value)) + ParentInstanceBO.Summary_ToPharmacyValue;
				} else {
					return TOvaluesProducts.Sum(w=>((w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.Value));               
				}
			}
		}

		public decimal Summary_FromPharmacyValue
		{
			get {
				// Discard and compensation motivations value returned pieces at ReturnPrice. For
				// example, ReturnPrice 4 and ReturnPieces 5 give 20.
				if (Values.MotivationType != null && Values.MotivationType.TypeKey == "TO_MOT_DISCARD") {
					return TOvaluesProducts.Sum(w=>((w.ReturnPrice!=0 ? w.ReturnPrice : 0)*w.ReturnPieces));
				} else if (Values.MotivationType != null && Values.MotivationType.TypeKey == "TO_MOT_COMPENS") {
					return TOvaluesProducts.Sum(w=>((w.ReturnPrice!=0 ? w.ReturnPrice : 0)*w.ReturnPieces));
				} else {
					// Every other motivation, including none, values returned pieces at the normal
					// unit price.
					return TOvaluesProducts.Sum(w=>((w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.ReturnPieces));               
				}
			}
		}

		public decimal Summary_PharmacyToMinusFromValue
		{
			get {
				// Goods delivered minus goods returned; this can be negative when returns outweigh
				// deliveries.
				return Summary_ToPharmacyValue - Summary_FromPharmacyValue;
			}
		}

		public decimal Summary_TotalPieces
		{
			get {
				if (Values.TOtemplate.TOtemplateFSMType.TypeKey == "TO_FSMTYPE_ANEXO" && this.ParentInstanceBO != null) {
					// Counts paid pieces plus free pieces. For example, Value 5 and FreePieces 1
					// give 6.
					return TOvaluesProducts.Sum(w=>w.Value+w.FreePieces) + ParentInstanceBO.Summary_TotalPieces;
				} else {
					return TOvaluesProducts.Sum(w=>w.Value+w.FreePieces);               
				}
			}
		}

		public decimal Summary_FacturalSum
		{
			get {
				if (Values.TOtemplate.TOtemplateFSMType.TypeKey == "TO_FSMTYPE_ANEXO" && this.ParentInstanceBO != null) {
					// The annex branch applies only per-line discounts and adds the parent's sum;
					// AppliedDiscount is not used here.
					return TOvaluesProducts.Where(p=>p.Value != 0).Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.Value*(1-(w.Discount.HasValue ? w.Discount.Value : 0)/100)) + ParentInstanceBO.Summary_FacturalSum;
				} else {
					// Lines with Value 0 are skipped. For example, price 10, Value 5 and Discount
					// 20 give 40, and AppliedDiscount 10 then gives 36.
					return TOvaluesProducts.Where(p=>p.Value != 0).Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.Value*(1-(w.Discount.HasValue ? w.Discount.Value : 0)/100)) * (1-(this.Values.AppliedDiscount.HasValue ? this.Values.AppliedDiscount.Value : 0)/100);          
				}
			}
		}

		public decimal Summary_AverageDiscount
		{
			get {
				// Decimal division by zero throws, so an order with no delivered value reports 0.
				if (Summary_ToPharmacyValue == 0) return 0;
                return Summary_TotalDiscount / Summary_ToPharmacyValue*100;
			}
		}

		public decimal Summary_TotalDiscount
		{
			get {
				if (Values.TOtemplate.TOtemplateFSMType.TypeKey == "TO_FSMTYPE_ANEXO" && this.ParentInstanceBO != null) {
					// Per line: price times (FreePieces plus Value times Discount/100). For
					// example, price 10, FreePieces 1, Value 5 and Discount 20 give 10 × (1 + 1) =
					// 20.
					return TOvaluesProducts.Where(p=>p.Value != 0).Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*(w.FreePieces + w.Value * (w.Discount.HasValue ? w.Discount.Value : 0)/100)) + ParentInstanceBO.Summary_TotalDiscount;
				} else {
					// Outside the annex case, it adds AppliedDiscount percent of
					// Summary_TotalNetProfitByBothDiscounts to the line discounts.
					return TOvaluesProducts.Where(p=>p.Value != 0).Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*(w.FreePieces + w.Value * (w.Discount.HasValue ? w.Discount.Value : 0)/100)) + Summary_TotalNetProfitByBothDiscounts * ((this.Values.AppliedDiscount.HasValue ? this.Values.AppliedDiscount.Value : 0)/100);            
				}
			}
		}

		public decimal Summary_TotalNetProfit
		{
			get {
				// Templates whose name contains either text skip the free-piece deduction. Name
				// must not be null, or Contains throws.
				if (Values.TOtemplate.Name.Contains("Olanzapina") || Values.TOtemplate.Name.Contains("Olanz.")) {
					if (Values.TOtemplate.TOtemplateFSMType.TypeKey == "TO_FSMTYPE_ANEXO" && this.ParentInstanceBO != null) {
						return TOvaluesProducts.Where(p=>p.Value != 0).Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.Value*(1-(w.Discount.HasValue ? w.Discount.Value : 0)/100)) + ParentInstanceBO.Summary_TotalNetProfit;
					} else {
						// For example, price 10, Value 5 and Discount 20 give 40, whether or not
						// the line has free pieces.
						return TOvaluesProducts.Where(p=>p.Value != 0).Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.Value*(1-(w.Discount.HasValue ? w.Discount.Value : 0)/100));
					}
				} else {
					if (Values.TOtemplate.TOtemplateFSMType.TypeKey == "TO_FSMTYPE_ANEXO" && this.ParentInstanceBO != null) {
						return TOvaluesProducts.Where(p=>p.Value != 0).Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*(w.Value*(1-(w.Discount.HasValue ? w.Discount.Value : 0)/100)-w.FreePieces)) + ParentInstanceBO.Summary_TotalNetProfit;
					} else {
						// Free pieces are subtracted after the discount, then AppliedDiscount
						// applies. For example, price 10, Value 5, Discount 20 and FreePieces 1
						// give 10 × (4 − 1) = 30.
						return TOvaluesProducts.Where(p=>p.Value != 0).Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*(w.Value*(1-(w.Discount.HasValue ? w.Discount.Value : 0)/100)-w.FreePieces)) * (1-(this.Values.AppliedDiscount.HasValue ? this.Values.AppliedDiscount.Value : 0)/100);
					}
				}
			}
		}

		public decimal Summary_TotalDiscountNonLeg
		{
			get {
				if (Values.TOtemplate.TOtemplateFSMType.TypeKey == "TO_FSMTYPE_ANEXO" && this.ParentInstanceBO != null) {
					// Value of the free pieces only. For example, price 10 and FreePieces 2 give
					// 20.
					return TOvaluesProducts.Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.FreePieces) + ParentInstanceBO.Summary_TotalDiscountNonLeg;
				} else {
					return TOvaluesProducts.Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.FreePieces);               
				}
			}
		}

		public decimal Summary_PresentsValue
		{
			get {
				// Presents are valued without any annex or parent handling.
				return TOvaluesPresents.Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.Value);
			}
		}

		public decimal Summary_TotalDiscountNonLegPercentage
		{
			get {
				if (Summary_ToPharmacyValue == 0) return 0;
				// Share of delivered value given as free pieces, in percent.
				return Summary_TotalDiscountNonLeg*100/Summary_ToPharmacyValue;
			}
		}

		public decimal Summary_TotalDiscountNonLegByDiscountsPercentage
		{
			get {
				if (Summary_ToPharmacyValue == 0) return 0;
				// Non-leg discount amount as a percentage of delivered value.
				return Summary_TotalDiscountNonLegByDiscounts*100/Summary_ToPharmacyValue;
			}
		}

		public decimal Summary_TotalDiscountLeg
		{
			get {
			    // Discount amount per line is price times Value times Discount/100, and lines with
			    // Value 0 add 0.
			    return TOvaluesProducts.Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.Value*(w.Discount.HasValue ? w.Discount.Value : 0)/100);
			}
		}

		public decimal Summary_TotalDiscountLegPercentage
		{
			get {
				if (Summary_ToPharmacyValue == 0) return 0;
				// This one is not multiplied by 100, so 20% comes out as 0.2.
				return Summary_TotalDiscountLeg / Summary_ToPharmacyValue;
			}
		}

		public decimal Summary_TotalDiscountByBothDiscounts
		{
            get
            {
                // Both discount percentages are added, then the result is reduced by
                // AppliedDiscount. For example, price 10, Value 5, DiscountNonLeg 5 and Discount
                // 15 give 50 × 20/100 = 10, and AppliedDiscount 10 gives 9.
                return TOvaluesProducts.Where(p => p.Value != 0).Sum(w => ((w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0)) * w.Value * 
                (w.DiscountNonLeg+(w.Discount.HasValue ? w.Discount.Value : 0)) / 100*(100-(this.Values.AppliedDiscount.HasValue ? this.Values.AppliedDiscount.Value : 0))/100));
            }
		}

		public decimal Summary_TotalNetProfitByBothDiscounts
		{
            get {
                // Net after both line discounts and then AppliedDiscount. With the same numbers:
                // 50 × (1 − 0.15 − 0.05) = 40, and after 10% it is 36.
                return TOvaluesProducts.Where(p=>p.Value != 0).Sum(w=>((w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.Value)*(1-(w.Discount.HasValue ? w.Discount.Value/100 : 0)-w.DiscountNonLeg/100))*(1-(this.Values.AppliedDiscount.HasValue ? this.Values.AppliedDiscount.Value : 0)/100);
            }
		}

		public decimal Summary_TotalDiscountPercentageByBothDiscounts
		{
			get {
				if (Summary_ToPharmacyValue == 0) return 0;
				// The combined discount amount expressed in percent of delivered value.
				return Summary_TotalDiscountByBothDiscounts / Summary_ToPharmacyValue*100;
			}
		}

		public decimal Summary_TotalDiscountNonLegByDiscounts
		{
			get {
			    // Unlike the both-discounts totals, lines with Value 0 are not filtered here,
			    // though they add 0.
			    return TOvaluesProducts.Sum(w=>(w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.Value*w.DiscountNonLeg/100);
			}
		}

		public decimal Summary_TotalCashDiscount {
			get {
			    // Sums CashDiscount over all lines, including those with Value 0.
			    return TOvaluesProducts.Sum(w=>w.CashDiscount);
			}
		}

		public decimal Summary_TotalDiscountByAllDiscounts {
            get {
				// Per line: price × Value × ((DiscountNonLeg + Discount)/100 + FreePieces) × (1 +
				// AppliedDiscount/100) + CashDiscount. For example, price 10, Value 5,
				// DiscountNonLeg 5, Discount 15, no free pieces or applied discount, and
				// CashDiscount 2 give 12.
				return TOvaluesProducts.Where(p=>p.Value != 0).Sum(w=>(((w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.Value)*((w.DiscountNonLeg+(w.Discount.HasValue ? w.Discount.Value : 0))/100+ w.FreePieces))*(1+(this.Values.AppliedDiscount.HasValue ? this.Values.AppliedDiscount.Value : 0)/100)+w.CashDiscount);
			}
		}

		public decimal Summary_TotalNettoByAllDiscounts {
            get {
				// Delivered value left after all the discounts counted in
				// Summary_TotalDiscountByAllDiscounts.
				return Summary_ToPharmacyValue - Summary_TotalDiscountByAllDiscounts;
			}
		}

		public decimal Summary_TotalDiscount3_WithFallbackFromStoredDiscount
		{
			get {
				// The conditional operator binds last, so a nonzero StoredDiscount is taken as is
				// and CashDiscount is added only to the computed fallback of price × (Value ×
				// Discount/100 + FreePieces).
				return TOvaluesProducts.Sum(w=>w.StoredDiscount != 0 ? w.StoredDiscount : ((w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*(w.Value * (w.Discount.HasValue ? w.Discount.Value : 0)/100+ w.FreePieces))+w.CashDiscount);
			}
		}

		public decimal Summary_TotalDiscount4
		{
			get {
                if (Summary_ToPharmacyValue == 0) return 0;
                // The discount implied by net profit, in percent. For example, net 36 on delivered
                // 50 gives 28.
                return (1-this.Summary_TotalNetProfit/this.Summary_ToPharmacyValue)*100;
			}
		}

		public decimal Summary_TotalRealNeto_RenraTro
		{
			get {
                // This check uses EndsWith for the first text and Contains for the second, and
                // also matches TO_FSMTYPE_AUR; these orders deduct only the line Discount.
                if (Values.TOtemplate.Name.EndsWith("Olanzapina") || Values.TOtemplate.Name.Contains("Olanz.") || 
                Values.TOtemplate.TOtemplateFSMType.TypeKey == "TO_FSMTYPE_AUR") {
					return TOvaluesProducts.Sum(w=>((w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*w.Value*(100-(w.Discount.HasValue ? w.Discount.Value : 0))/100));
				} else
                if (new List<string>() {"TO_FSMTYPE_MAYOR", "TO_FSMTYPE_CONTR_PRO", "TO_FSMTYPE_EQUIP_INF", "TO_FSMTYPE_COMPRAS", "TO_FSMTYPE_OSTROS", "TO_FSMTYPE_AUR_AVT"}.Contains(Values.TOtemplate.TOtemplateFSMType.TypeKey))
                {
                    // For example, price 10, Value 5, Discount 15 and DiscountNonLeg 5 give 50 ×
                    // 80/100 = 40.
                    return TOvaluesProducts.Sum(w => ((w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0)) * w.Value * (100 - (w.Discount.HasValue ? w.Discount.Value : 0)-w.DiscountNonLeg) / 100));
                }
                else {
					// Any other type removes free pieces from the quantity first. For example,
					// price 10, Value 5, FreePieces 1 and Discount 20 give 10 × 4 × 80/100 = 32.
					return TOvaluesProducts.Sum(w=>((w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0))*(w.Value-w.FreePieces)*(100-(w.Discount.HasValue ? w.Discount.Value : 0))/100));
                }
			}
		}

        public decimal Summary_TotalPieces2
        {
            get
            {
                // A null Pieces2 counts as 0 pieces.
                return TOvaluesProducts.Sum(w => (w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0)) * w.Pieces2.GetValueOrDefault());
            }
        }

        public decimal Summary_TotalFidelizPercentage_Campaign
        {
            get
            {
                // Guards against division by zero on the gross campaign value.
                if (Summary_ToPharmacyValue + Summary_TotalPieces2 == 0) return 0;
                // For example, delivered 50, Pieces2 value 10 and net 36 give (1 − 36/60) × 100 =
                // 40.
                return (1 - this.Summary_TotalNetProfitByBothDiscounts / (this.Summary_ToPharmacyValue + Summary_TotalPieces2)) * 100;
            }
        }

        public decimal Summary_Bruto_Campaign
        {
            get
            {
                return this.Summary_ToPharmacyValue + Summary_TotalPieces2;
            }
        }

        public decimal Summary_TotalDiscount_Campaign
        {
            get
            {
                return Summary_Bruto_Campaign - Summary_TotalNetProfitByBothDiscounts;
            }
        }

        /// <summary>
        /// Stored values set by callers; nothing in this class computes these three.
        /// </summary>
        public decimal Summary_PointsLeft { get; set; }

        public decimal Summary_ValueInPoints { get; set; }

        public decimal Summary_TotalDiscountPercentage_FromCalculator { get; set; }

        public decimal Summary_MaxDiscountDiff
        {
            get
            {
                // Room left below each item's MaximalDiscount, in money; it turns negative when a
                // line's Discount exceeds the maximum. For example, price 10, Value 5, maximum 30
                // and Discount 20 give 5.
                return TOvaluesProducts.Sum(w => (w.Price.HasValue ? w.Price.Value : (w.TOitem.Price.HasValue ? w.TOitem.Price.Value : 0)) * w.Value * ((w.TOitem.MaximalDiscount.HasValue ? w.TOitem.MaximalDiscount.Value : 0) - (w.Discount.HasValue ? w.Discount.Value : 0)) / 100);
            }
        }

		/// <summary>
		/// Copies institution and bill-to snapshot fields onto the order; without pOverwrite it
		/// fills only fields that are null or empty.
		/// </summary>
		public void PopulateInstitution(bool pOverwrite, UserVO changeUser, bool saveAfterPopulate=false)
		{
			// institution
			var institution = new InstitutionBO(this.Values.Institution);
			// The institution is loaded first so PrintName, Ico, IBAN and Address are available to
			// copy.
			institution.ensureLoaded();
			if (pOverwrite || string.IsNullOrEmpty(this.Values.InstitutionName))
                this.Values.InstitutionName=institution.Values.PrintName;
			if (pOverwrite || string.IsNullOrEmpty(this.Values.InstitutionICO))
                this.Values.InstitutionICO=institution.Values.Ico;
			if (pOverwrite || string.IsNullOrEmpty(this.Values.InstitutionIBAN))
                this.Values.InstitutionIBAN=institution.Values.IBAN;
			// Without an address, the street field is left as it is.
			if (institution.Values.Address != null) {
    			if (pOverwrite || string.IsNullOrEmpty(this.Values.InstitutionStreet))
                    this.Values.InstitutionStreet=institution.Values.Address.AddressLine1;
			}
            // Bill-to fields are touched only when a bill-to institution is set.
            if (this.Values.BillToInstitution != null)
            {
                var billToInstitution = new InstitutionBO(this.Values.BillToInstitution);
                billToInstitution.ensureLoaded();
                if (pOverwrite || string.IsNullOrEmpty(this.Values.BillToInstitutionName))
                    this.Values.BillToInstitutionName = billToInstitution.Values.PrintName;
                if (pOverwrite || string.IsNullOrEmpty(this.Values.BillToInstitutionICO))
                    this.Values.BillToInstitutionICO = billToInstitution.Values.Ico;
                if (pOverwrite || string.IsNullOrEmpty(this.Values.BillToInstitutionIBAN))
                    this.Values.BillToInstitutionIBAN = billToInstitution.Values.IBAN;
                if (billToInstitution.Values.Address != null)
                {
                    if (pOverwrite || string.IsNullOrEmpty(this.Values.BillToInstitutionStreet))
                        this.Values.BillToInstitutionStreet = billToInstitution.Values.Address.AddressLine1;
                }
            }
            // A failed save raises an exception carrying the order Id instead of returning a
            // result.
            if (saveAfterPopulate)
                if (!Save(changeUser))
                    throw new ArgumentNullException("System cannot populate the order "+this.Values.Id.ToString());
 		}

        /// <summary>
        /// Always overwrites the bill-to fields, unlike PopulateInstitution.
        /// </summary>
        public void PopulateBillToInstitution()
        {
            // institution
            var billToInstitution = new InstitutionBO(this.Values.BillToInstitution);
            billToInstitution.ensureLoaded();
            this.Values.BillToInstitutionName = billToInstitution.Values.PrintName;
            this.Values.BillToInstitutionICO = billToInstitution.Values.Ico;
            this.Values.BillToInstitutionIBAN = billToInstitution.Values.IBAN;
            if (billToInstitution.Values.Address != null)
                this.Values.BillToInstitutionStreet = billToInstitution.Values.Address.AddressLine1;
        }

		[Obsolete("Use Verify(out string errors, out string warnings) overload")]
		public bool Verify(out string message)
		{
			string errors, warnings;
			var res = Verify(out errors, out warnings);
			// Joined with no separator between the two texts.
			message = errors + warnings;
			return res;
		}

		public bool Verify (out string errors, out string warnings)
		{
			bool ret;
			ValidationErrors errorMessages;

			// The validation manager comes from the service locator and checks this business
			// object; the two trailing nulls are passed as they are.
			ret = Dalnetix.Core.ServiceLocator.Locator.Get<global::dalnetix.Validation.ValidationManager>().Validate(this, out errorMessages, null,null);

			if(errorMessages != null)
			{
				// Errors are the message ids under the validationSummary key, and warnings those
				// under the warning key, one per line.
				errors = string.Join(Environment.NewLine, errorMessages.GetErrors("validationSummary").Select(m=>m.Id));
				warnings = string.Join(Environment.NewLine, errorMessages.GetErrors("warning").Select(m=>m.Id));

				// When only warnings were reported, the order counts as valid whatever the
				// validator returned.
				if(errors == string.Empty)
				{
					ret = true;
				}
			}
			else
			{
				// Without a message collection, the validator's own result is returned.
				errors = string.Empty;
				warnings = string.Empty;
			}

			return ret;
		}
        
		public bool HasDistributorAddress
		{
			 get {
			 	// True only when the distributor, its institution and that institution's address
			 	// are all present.
			 	return this.Values.Distributor != null
			 		&& this.Values.Distributor.Institution != null
			 		&& this.Values.Distributor.Institution.Address != null;
			 }
		}

		public bool CheckTheDistributorsCode(Guid profileId, UserVO changeUser) {
			// Acts only when there is an institution and no distributor code yet, so an existing
			// code is never replaced.
			if (this.Values.Institution != null && string.IsNullOrEmpty(this.Values.DistributorCode)) {
				DynFldItemBO dfi = new DynFldItemBO(new DynFldItemVO(profileId));
				dfi.ensureLoaded();
				// Looks up the dynamic-field value stored for this institution in the given
				// profile.
				DynFldItemVO.ItemValue itemValue = dfi.findValue(this.Values.Institution.Id);
				if (itemValue != null && itemValue.Value != null) {
					// The code is saved straight away; the method returns true whether or not a
					// code was found or the save succeeded.
					this.Values.DistributorCode = itemValue.Value.ToString();
					this.Save(changeUser);
				}
			}
			return true;
		}

		public static List<string> ListAllDistributorsUsedEmailAddressesOnTO(DistributorVO selectedDistributor) {
			return TOtemplateInstanceDO.Instance.ListAllDistributorsUsedEmailAddressesOnTO(selectedDistributor);
		}

        public static List<String> GetPharmacistForInstitution(Guid pInstitutionID, string personTypeKey)
		{
            return TOtemplateInstanceDO.Instance.GetPharmacistForInstitution(pInstitutionID, personTypeKey);
		}
        public static DataSet Search(
			List<UserVO> pOwners, 
            ArrayList pStates, 
            DateTime pDateFrom, 
            DateTime pDateTo, 
            InstitutionVO pInstitution, 
            bool pSearchTopClients, 
            Guid targetGroupID,
			List<ConditionItem> pConditions, 
			List<ProductBrandVO> pBrands, 
			List<TOtemplateVO> pTemplates, 
			welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigVO config, 
			List<DistributorVO> pDistributors, 
			List<PeriodVO> pPeriods, 
            bool showAlsoEmptyProducts, 
			List<ProductVO> pProducts,
			OrgUnitVO pOrgUnit,
			List<TOtemplateFSMTypeVO> FSMTypes,
			bool useNewSearchMethod,
			string DistributorNumber,
			Guid viewerUserId,
            string OrderNumber,
            bool filterByTag)
        {
            // The alternate path gets neither DistributorNumber, viewerUserId, OrderNumber nor
            // filterByTag.
            if (useNewSearchMethod) {
				return Search2(pOwners, pStates, pDateFrom, pDateTo, 
					pInstitution, pSearchTopClients, targetGroupID,
	                pConditions, pBrands, pTemplates, config, pDistributors, pPeriods, showAlsoEmptyProducts, 
	                pProducts, pOrgUnit, FSMTypes);
            }
            



            // oblast
            var obl_fields = config.Fields.Where(fld=>!fld.Hidden && (fld.Group.Key=="INSTITUTION" || fld.Group.Key=="ADDRESS")).Select(fld=>fld.Key).ToList();
			// Keys of the form DF_ followed by a Guid are turned into Guids; a key that does not
			// parse throws FormatException.
			var df_fields = config.Fields.Where(fld=>!fld.Hidden && fld.MainFieldType==welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO.AsociatedFieldType.DynField).Select(fld=>new Guid(fld.Key.Replace("DF_",""))).ToList();
			var stateDf_fields = config.Fields.Where(fld=>!fld.Hidden && fld.MainFieldType==welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO.AsociatedFieldType.TOstateDynFld).Select(fld=>new Guid(fld.Key.Replace("TOSTATE_",""))).ToList();   
			var stateDt_fields = config.Fields.Where(fld=>!fld.Hidden && fld.MainFieldType==welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO.AsociatedFieldType.TOStateDay).Select(fld=>new Guid(fld.Key.Replace("TOSTATE_DAY_",""))).ToList();  
            // Prefix stripping works as for dynamic fields, here for state-change-user columns.
            var stateChangeUser_fields = config.Fields.Where(fld=>!fld.Hidden && fld.MainFieldType==welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO.AsociatedFieldType.StateChangeUser).Select(fld=>new Guid(fld.Key.Replace("TOSTATE_CHANGEUSER_",""))).ToList();
			var uppFieldsList = config.Fields.Where(fld=>!fld.Hidden && fld.MainFieldType==welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO.AsociatedFieldType.UniversalProfiles).Select(fld=>new Guid(fld.Key.Replace("UPP_",""))).ToList();
            var to_fields = config.Fields.Where(fld=>!fld.Hidden && fld.Group.Key=="TO").Select(fld=>fld.Key).ToList();
			// Drops the first seven characters of each key; a shorter key throws
			// ArgumentOutOfRangeException.
			var ppt_fields = config.Fields.Where(fld=>!fld.Hidden && fld.Group.Key=="PeriodTypesGroup").Select(fld=>fld.Key.Substring(7)).ToList();
			var to_deliveryFields = config.Fields.Where(fld=>!fld.Hidden && fld.Group.Key=="DELIVERY").Select(fld=>fld.Key).ToList();
			var bt_fields = config.Fields.Where(fld=>!fld.Hidden && (fld.Group.Key=="BILLTO_INSTITUTION" || fld.Group.Key=="BILLTO_ADDRESS")).Select(fld=>fld.Key).ToList();
            // True when any visible field belongs to a product group, which asks the search for
            // product-level rows.
            var productDefinition = config.Fields.Any(p=> !p.Hidden && (p.Group.Key=="PRODUCT" || p.Group.Key=="ProductUPGroup"));

			// Hidden fields were filtered out above, so only visible columns reach the data-object
			// search.
			return TOtemplateInstanceDO.Instance.Search(pOwners, pStates, pDateFrom, pDateTo, pInstitution, pSearchTopClients, targetGroupID, 
			                                            pConditions, pBrands, pTemplates, obl_fields, df_fields, 
                                                        pDistributors, productDefinition, pPeriods, showAlsoEmptyProducts, 
			                                            stateDf_fields, pProducts, pOrgUnit, stateDt_fields, to_fields, FSMTypes, uppFieldsList, DistributorNumber, viewerUserId, ppt_fields, bt_fields, OrderNumber, filterByTag, to_deliveryFields, stateChangeUser_fields);
		}

        /// <summary>
        /// Under construction :)
        /// </summary>
        public static DataSet Search2(
            List<UserVO> pOwners,
            ArrayList pStates,
            DateTime pDateFrom,
            DateTime pDateTo,
            InstitutionVO pInstitution,
            bool pSearchTopClients,
            Guid targetGroupID,
            List<ConditionItem> pConditions,
            List<ProductBrandVO> pBrands,
            List<TOtemplateVO> pTemplates,
            welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigVO config,
            List<DistributorVO> pDistributors,
            List<PeriodVO> pPeriods,
            bool showAlsoEmptyProducts,
            List<ProductVO> pProducts,
            OrgUnitVO pOrgUnit,
            List<TOtemplateFSMTypeVO> FSMTypes)
        {
            // oblast
            var obl_fields = config.Fields.Where(fld => !fld.Hidden && fld.Group.Key == "INSTITUTION").Select(fld => fld.Key).ToList();
            var df_fields = config.Fields.Where(fld => !fld.Hidden && fld.MainFieldType == welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO.AsociatedFieldType.DynField).Select(fld => new Guid(fld.Key.Replace("DF_", ""))).ToList();
            var stateDf_fields = config.Fields.Where(fld => !fld.Hidden && fld.MainFieldType == welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO.AsociatedFieldType.TOstateDynFld).Select(fld => new Guid(fld.Key.Replace("TOSTATE_", ""))).ToList();
            var stateDt_fields = config.Fields.Where(fld => !fld.Hidden && fld.MainFieldType == welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO.AsociatedFieldType.TOStateDay).Select(fld => new Guid(fld.Key.Replace("TOSTATE_DAY_", ""))).ToList();
            var uppFieldsList = config.Fields.Where(fld => !fld.Hidden && fld.MainFieldType == welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO.AsociatedFieldType.UniversalProfiles).Select(fld => new Guid(fld.Key.Replace("UPP_", ""))).ToList();

            var to_fields = config.Fields.Where(fld => !fld.Hidden && fld.Group.Key == "TO" && string.IsNullOrEmpty(fld.Formula)).Select(fld => fld.Key).ToList();
            var to_fields_formulas = config.Fields.Where(fld => !fld.Hidden && fld.Group.Key == "TO" && !string.IsNullOrEmpty(fld.Formula)).Select(fld => fld.Formula + " AS [" + fld.Key + "] ").ToList();

            bool includeFormulaForGiftSumFromProducts = config.Fields.Any(p => !p.Hidden && p.Group.Key == "TO" && p.Key == "???");
            bool includeFormulaForAddress = config.Fields.Any(p => !p.Hidden && p.Group.Key == "INSTITUTION" && p.Key == "???");

            if (includeFormulaForGiftSumFromProducts && !to_fields.Contains("ID_0651"))
                to_fields.Add("ID_0651");
            if (includeFormulaForAddress && !obl_fields.Contains("ID_0012_INSTITUTION"))
                obl_fields.Add("ID_0012_INSTITUTION");

            return null;
        }
  
        public void changeState(TOtemplateInstanceStateTypeVO pState, UserVO pUser)
		{
			// Only sets the state in memory and stamps user and time on the passed state object;
			// nothing is saved or logged, unlike ChangeState.
			Values.State = pState;
			Values.State.ChangedUser = pUser.LoginName;
			Values.State.ChangedDate = DateTime.Now;
		}  
		
		public bool EnsureLoaded(bool pLoadDistributor, bool pLoadInstitution, bool pLoadTemplate)
		{
		    // When the record is not found, nothing else is loaded and the result is false.
		    if (Find())
		    {
		        // Replaces the state with the shared list entry when one matches; otherwise the
		        // loaded one is kept.
		        var ts = TOtemplateInstanceStateTypeSL.Instance.getItemByObjRef(_vo.State);
		        if (ts!=null)
		            _vo.State=ts;

		        if (pLoadDistributor)
		        {
		            if (_vo.Distributor!=null)
		                _vo.Distributor = DistributorSL.Instance.List.FirstOrDefault(x => x.Id==_vo.Distributor?.Id);
		        }

		        if (pLoadInstitution) {
		    	    new InstitutionBO(_vo.Institution).ensureLoaded();
                    // When Equals reports the two institutions equal, the bill-to reference is
                    // pointed at the loaded institution so it loads only once; Institution must
                    // not be null here.
                    if (_vo.Institution.Equals(_vo.BillToInstitution))
                        _vo.BillToInstitution = _vo.Institution;
                    else
    		            new InstitutionBO(_vo.BillToInstitution).ensureLoaded();
		        }    
		        
		        if (pLoadTemplate) {
		        	new TOtemplateBO(_vo.TOtemplate).ensureLoaded();
		        }    
		        
		        if (Values.MotivationType!=null) {
		        	// Motivation and FSM type are always swapped for shared list entries, whatever
		        	// flags were passed.
		        	Values.MotivationType=TOTemplateInstanceMotivationTypeSL.Instance.getItemById(Values.MotivationType.Id);
		        }
		        
		        if (Values.TOtemplate!=null && Values.TOtemplate.TOtemplateFSMType!=null) {
		        	Values.TOtemplate.TOtemplateFSMType=TOTemplateFSMTypeSL.Instance.getItemById(Values.TOtemplate.TOtemplateFSMType.Id);
		        }		        
		        
		        return true;
        	}
        	
        	return false;
		}

        /// <summary>
        /// Loads the order with its template when asked; the template's FSM type hangs on the
        /// template, so asking for it loads the template too (and takes it from the shared list).
        /// </summary>
        public bool EnsureLoaded(bool ensureLoadedTOtemplate = false, bool ensureLoadedTOtemplateFSMType = false)
        {
            return EnsureLoaded(false, false, ensureLoadedTOtemplate || ensureLoadedTOtemplateFSMType);
        }

        public static TOtemplateInstanceVO Find(TOtemplateInstanceVO pTOtemplateInstance) 
        {
            return TOtemplateInstanceDO.Instance.Find(pTOtemplateInstance);
        }

        public static bool SyncSave(TOtemplateInstanceVO pTOtemplateInstance)
        {
            return TOtemplateInstanceDO.Instance.SyncSave(pTOtemplateInstance);
        }

        public static bool Save(TOtemplateInstanceVO pTOtemplateInstance, UserVO pChangeUser) 
        {
            return TOtemplateInstanceDO.Instance.SaveValue(pTOtemplateInstance, pChangeUser);
        }

        public void GenerateTONumber() {
        	// An existing number is never regenerated.
        	if (! string.IsNullOrEmpty(Values.TONumber)) {
        		return;
        	}

        	// Reading MS loads the module settings the first time; this numbering scheme needs
        	// Values.Institution to be set.
        	if (MS.CutomNumberingKey == "ZALROLIN_BX"){
        		Values.TONumber =  "ELZ"+DateTime.Now.ToString("ddMMyyyyHHmmss")+ Values.Institution.IdNo2;
        		return;
        	}

        	UserDetailsVO userDetails = UserDetailsBO.findForUser(Values.Owner);
        	// The number is a timestamp down to milliseconds, an underscore and the owner's
        	// personal number, or nothing after the underscore when the owner has no details.
        	Values.TONumber = DateTime.Now.ToString("yyMMdd-HHmmssfff")+"_"+(userDetails != null ? userDetails.PersonalNo 
        		: "");
        }

        public bool Save(UserVO pChangeUser) 
        {
        	// Each save first makes sure an order number exists, so the first save assigns it.
        	GenerateTONumber();
            return Save(this.Values, pChangeUser);
        }

        public bool Find()
        {
            // True when the data object returns a record for this instance's values.
            return TOtemplateInstanceDO.Instance.Find(_vo) != null;
        }

        public bool Delete(UserVO pChangeUser)
        {
        	// Loads the record so that the warehouse transaction reference is known; the load
        	// result is not checked.
        	EnsureLoaded(false, false, false);
        	
        	//if WHTransaction, delete it
        	if (this._vo.WHTransaction != null) {
    			// A transaction reference with an empty Id is skipped.
    			if(this._vo.WHTransaction.Id != Guid.Empty) {
	        		WarehouseTransactionBO whTransBO = new WarehouseTransactionBO(this._vo.WHTransaction);
    	    		// Items are deleted one by one before the warehouse transaction itself.
    	    		whTransBO.LoadItems();
    	    		foreach(WarehouseTransactionItemVO whTransItemVO in whTransBO.Values.Items) {
    	    			WarehouseTransactionItemBO whItemBO = new WarehouseTransactionItemBO(whTransItemVO);
    	    			whItemBO.delete(pChangeUser);
    	    		}
                    whTransBO.Delete(pChangeUser);
    			}
        	}
            // The order is deleted after its warehouse transaction, all with the same user.
            return TOtemplateInstanceDO.Instance.Delete(this._vo, pChangeUser);
        }

		public List<TOtemplateInstanceVO> List()
        {
            return TOtemplateInstanceDO.Instance.List();
        }
        
		public bool SaveWithItems(bool useWh, global::dalnetix.Core.Values.Warehouse.WarehouseVO selectedWarehouse, UserVO changeUser, out IEnumerable<string> validationErrors)
		{
			// Complete is called only when every save returned true; otherwise the scope ends
			// without it.
			using (var transaction = new Dalnetix.Core.Dao.Hibernate.NHibernateTransactionScope())
			{
                
				// The instance is saved first so the lines can point at it, and so a new order
				// gets its number.
				bool rv = Save(changeUser);
				this.Values.CloneFrom = null;

				// Starts from every line stored for the order; each line still held in memory is
				// removed from this list, and what remains is deleted at the end. For example,
				// stored A, B, C with A and C in memory deletes B.
				List<TOValueVO> toValues2Del = TOValueBO.ListForInstance(this.Values.Id);

				#region save TOvaluesProducts

				foreach (TOValueVO value in TOvaluesProducts)
				{
					// Only changed lines are written; the dirty flag is reset even when that save
					// failed, so a later call will not retry the line.
					if (value.IsDirty)
                    {
						value.TOtemplateInstance = this.Values;
						rv &= TOValueBO.Save(value, changeUser);
						value.ResetDirty();
					}
					// Lines not yet stored match nothing here and remove nothing.
					toValues2Del.RemoveAll(x => x.Id == value.Id);
				}
				#endregion

				#region save TOvaluesPresents

				List <TOValueVO> toVauesPresentsUpdate = new List<TOValueVO>();
				// Changed presents are collected and saved in one call, which may also create
				// warehouse transactions; their dirty flags are not reset here.
				if (TOvaluesPresents != null)
				{
					foreach (TOValueVO value in TOvaluesPresents)
					{
						if (value.IsDirty)
                        {
							value.TOtemplateInstance = this.Values;
							toVauesPresentsUpdate.Add(value);
						}
						toValues2Del.RemoveAll(x => x.Id == value.Id);
					}
				}
				
                // Called even when no present changed, and it alone sets validationErrors.
                rv &= TOValueBO.SaveListWithWHtransactions(this.Values, toVauesPresentsUpdate, useWh, selectedWarehouse, changeUser, out validationErrors);

				#endregion

				#region save TOvaluesDiscounts
				// altought discounts are not real items on the TO, this approach is neccesart for consistency

				 if (TOvaluesDiscounts != null)
				 {
					 foreach (TOValueVO value in TOvaluesDiscounts)
					 {
						 // Discount lines follow the same save-and-reset rule as product lines.
						 if (value.IsDirty)
						 {
							 value.TOtemplateInstance = this.Values;
							 rv &= TOValueBO.Save(value, changeUser);
							 value.ResetDirty();
						 }
						 toValues2Del.RemoveAll(x => x.Id == value.Id);
					 }
				 }

				#endregion

				// Leftover lines are deleted even when an earlier save failed; the deletes do not
				// affect the result.
				foreach (TOValueVO item in toValues2Del)
				{
					TOValueBO.Delete(item.Id, changeUser);
				}

				if (rv)
					transaction.Complete();

				return rv;
			}
		}

        public bool ChangeState(MachineStateVO stateTo, UserVO pChangeUser)
        {
            // Maps the machine state to the order's state type with the same Id.
            return ChangeState(TOtemplateInstanceStateTypeSL.Instance.getItemById(stateTo.Id), pChangeUser);
        }

		public bool ChangeState(TOtemplateInstanceStateTypeVO state, UserVO changeUser)
		{
			// The instance is saved only when the state actually changes, and a null current state
			// counts as a change.
			if (this.Values.State?.Id != state.Id)
			{
				this.Values.State = state;

				// save inst - save current state
				if (!Save(changeUser))
					return false;

			}

			// log the state - save new state to history
			return LogChangeState(changeUser);
		}

		public bool LogChangeState(UserVO changeUser)
		{
			// The history entry records the current state and the current local time.
			return TOtemplateInstanceStateBO.Save(
				new TOtemplateInstanceStateVO() { TOinstance = this.Values, State = this.Values.State, Date = DateTime.Now}, changeUser);
		}

		// Obsolete in Zalrolin project
		[Obsolete]
		public decimal GetPriceSumOfProducts()
		{
			return TOtemplateInstanceDO.Instance.GetPriceSumByKey(Values, "PRODUCT");
		}

		// Obsolete in Zalrolin project
		[Obsolete]
		public static List<TOtemplateInstanceVO> FindByDateAndInstitution(DateTime pDate, InstitutionVO pInstitution, UserVO pUser)
		{
			// The state and FSM type of each result are swapped for the shared list entries with
			// the same Id.
			var tOtemplateInstance = TOtemplateInstanceDO.Instance.FindByDateAndInstitution(pDate, pInstitution, pUser);
			foreach (var tOtemplateInstanceVO in tOtemplateInstance)
			{
                    if (tOtemplateInstanceVO.TOtemplate != null && tOtemplateInstanceVO.TOtemplate.TOtemplateFSMType != null)
                    {
                        tOtemplateInstanceVO.TOtemplate.TOtemplateFSMType = TOTemplateFSMTypeSL.Instance.getItemById(tOtemplateInstanceVO.TOtemplate.TOtemplateFSMType.Id);
                    }
                    if (tOtemplateInstanceVO.State != null)
                    {
                        tOtemplateInstanceVO.State = TOtemplateInstanceStateTypeSL.Instance.getItemById(tOtemplateInstanceVO.State.Id);
                    }
			}
			return tOtemplateInstance;
		}

		// Obsolete in Zalrolin project
		[Obsolete]
		public static List<TOtemplateInstanceVO> FindByDateAndOwner(DateTime pDate, UserVO pUser)
        {
            return TOtemplateInstanceDO.Instance.ListByDateAndOwner(pDate, pUser);
        }

        public static List<TOtemplateInstanceVO> ListForState(Guid pId)
        {
            return TOtemplateInstanceDO.Instance.ListForState(pId);
        }

        public static List<TOtemplateInstanceVO> ListForTONumberORInstName(String searchParam)
        {
            return TOtemplateInstanceDO.Instance.ListForTONumberORInstName(searchParam);
        }

        public static DataSet SearchForAvailableParent(int pMaxAgeOfParent, bool pOnlyWorkingDays, DateTime pDateTime, InstitutionVO institutionVO, List<TOtemplateInstanceStateTypeVO> stateTypeKeys, List<TOtemplateFSMTypeVO> toTypeKeys, TOtemplateVO template)
        {
            return TOtemplateInstanceDO.Instance.SearchForAvailableParent(pMaxAgeOfParent, pOnlyWorkingDays, pDateTime,  institutionVO, stateTypeKeys, toTypeKeys, template);
        }

		public List <ProposedAmount> GetProposedAmounts()
		{
			// Proposals are keyed only by this order's institution.
			return TOtemplateInstanceDO.Instance.GetProposedAmounts(Values.Institution);
		}
    }
}
