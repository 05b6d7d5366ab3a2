/*
 * Maps one discount line between the view model and G2NDiscountItemDto, and derives its new gross
 * and net turnover from lowered price, sales and bonus. Create reads a DTO into an item and
 * CreateDto writes it back. Each setter raises change notifications for the values computed from
 * it, so bound views recompute.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class DiscountItemViewModelGLENF_Mkt_Retezec_Letak : DiscountItemViewModelBase
	{
		private decimal _sales;
		private decimal _salesPreviousYear;
		private decimal _grossPreviousYear;

		/// <summary>
		/// The product is sent only by its id. Sap, name and price are not written to the DTO, so a
		/// copy made through Create(CreateDto()) must set them again.
		/// </summary>
		public override G2NDiscountItemDto CreateDto()
		{
			G2NDiscountItemDto dto = new G2NDiscountItemDto
			{
				Id = this.Id,
				Product = new ProductDto(this.ProductId),
				Sales = this.Sales,
				SalesPreviousYear = this.SalesPreviousYear,
				SalesAveragePrice = this.LoweredPrice,
				Gross = this.Gross,
				GrossPreviousYear = this.GrossPreviousYear,
				BonusAbsolut = this.BonusAbsolut,
				LoweredPrice = this.LoweredPrice,
				EstimatedAmount = this.EstimatedAmount
			};

			// A date left empty stays unset on the DTO; a set date goes through ToUtcDate.
			if (this.ValidFrom.HasValue)
				dto.ValidFrom = this.ValidFrom.Value.ToUtcDate();
			if (this.ValidTo.HasValue)
				dto.ValidTo = this.ValidTo.Value.ToUtcDate();

			return dto;
		}

		public static DiscountItemViewModelGLENF_Mkt_Retezec_Letak Create(G2NDiscountItemDto obj)
		{
			return new DiscountItemViewModelGLENF_Mkt_Retezec_Letak
			{
				Id = obj.Id,
				ProductSap = obj.Product.Sap,
				ProductName = obj.Product.Name,
				ProductPrice = obj.CenaVyrobce,
				ProductId = obj.Product.Id,
				Sales = obj.Sales,
				SalesPreviousYear = obj.SalesPreviousYear,
				GrossPreviousYear = obj.GrossPreviousYear,
				Gross = obj.Gross,
				ValidFrom = obj.ValidFrom,
				ValidTo = obj.ValidTo,
				BonusAbsolut = obj.BonusAbsolut,
				LoweredPrice = obj.LoweredPrice,
				EstimatedAmount = obj.EstimatedAmount
			};
		}

		public override decimal Sales
		{
			get { return _sales; }
			set
			{
				_sales = value;
				// These are the values derived from Sales, so bindings to them are refreshed
				// whenever it changes.
				UiRaisePropertyChanged("G2N");
				UiRaisePropertyChanged("NovyGross");
				UiRaisePropertyChanged("NovyNet");
				UiRaisePropertyChanged("TurnoverNet");
			}
		}

		public decimal SalesPreviousYear
		{
			get { return _salesPreviousYear; }
			set
			{
				_salesPreviousYear = value;
				UiRaisePropertyChanged("G2N_PreviousYear");
			}
		}

		public decimal GrossPreviousYear
		{
			get { return _grossPreviousYear; }
			set
			{
				_grossPreviousYear = value;
				UiRaisePropertyChanged("G2N_PreviousYear");
			}
		}

		public override decimal BonusAbsolut
		{
			get { return base.BonusAbsolut; }
			set
			{
				base.BonusAbsolut = value;
				UiRaisePropertyChanged("BonusAbsolut");
				UiRaisePropertyChanged("TurnoverNet");
			}
		}

		public override decimal TurnoverNet
		{
			get { return this.NovyGross - BonusAbsolut; }
		}

		public override decimal NovyGross
		{
			get
			{
				// When LoweredPrice times Sales is zero, the stored Gross is used instead. For
				// example, price 10 and sales 5 give 50, while sales 0 falls back to Gross.
				// TurnoverNet then subtracts BonusAbsolut, so 50 minus a bonus of 8 gives 42.
				return this.LoweredPrice * this.Sales == decimal.Zero ? this.Gross : this.LoweredPrice * this.Sales;
			}
		}

	}
}
