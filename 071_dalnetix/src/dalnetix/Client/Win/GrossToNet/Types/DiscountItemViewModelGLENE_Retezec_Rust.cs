/*
 * Converts a discount item between its DTO and this view model, and works out per-item gross, net
 * and bonus amounts from the lowered price, sales quantity and financial bonus percentage. Create
 * and CreateDto are the two directions of that mapping. The overridden setters raise change
 * notifications for the computed properties that depend on them, so bound views refresh when an
 * input changes.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.ComponentModel.DataAnnotations;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class DiscountItemViewModelGLENE_Retezec_Rust : DiscountItemViewModelLORSARA_Retezec_Letak
    {
		public override G2NDiscountItemDto CreateDto()
		{
			// Dates are copied only when present and are converted to UTC dates; an unset date
			// keeps the DTO's default.
			var dto = new G2NDiscountItemDto()
			{
				Id = Id,
				Product = new ProductDto(ProductId),
				FinancialBonus = FinBonus,
				LoweredPrice = LoweredPrice,
				Sales = Sales,
				SalesPreviousYear = SalesPreviousYear,
				SalesAveragePrice = LoweredPrice,
				Gross = Gross,
				GrossPreviousYear = GrossPreviousYear,
				BonusAbsolut = BonusAbsolut,
				EstimatedAmount = EstimatedAmount,
			};
			if (ValidFrom.HasValue) dto.ValidFrom = ValidFrom.Value.ToUtcDate();
			if (ValidTo.HasValue) dto.ValidTo = ValidTo.Value.ToUtcDate();
			return dto;
		}

		public static DiscountItemViewModelGLENE_Retezec_Rust Create(G2NDiscountItemDto obj)
		{
			// Reads obj.Product.Sap, Name and Id, so a DTO without a product throws here.
			return new DiscountItemViewModelGLENE_Retezec_Rust()
			{
				Id							= obj.Id,
				ProductSap					= obj.Product.Sap,
				ProductName					= obj.Product.Name,
				ProductPrice				= obj.CenaVyrobce,
				ProductId					= obj.Product.Id,
				Sales						= obj.Sales,
				SalesPreviousYear			= obj.SalesPreviousYear,
				GrossPreviousYear			= obj.GrossPreviousYear,
				LoweredPrice				= obj.SalesAveragePrice,
				Gross						= obj.Gross,
				FinBonus					= obj.FinancialBonus,
				ValidFrom					= obj.ValidFrom,
				ValidTo						= obj.ValidTo,
				BonusAbsolut				= obj.BonusAbsolut,
				EstimatedAmount				= obj.EstimatedAmount,
			};
		}

		public override decimal G2N_PreviousYear
		{
			get
			{
				return GrossPreviousYear*FinBonus/100;
			}
		}

		public override decimal G2N
		{
			get
			{
				// The bonus is the percentage FinBonus of the new gross. With LoweredPrice 50,
				// Sales 200 and FinBonus 10, this gives 50*200*10/100 = 1000.
				return LoweredPrice*Sales*FinBonus/100;
			}
		}

		public override decimal NovyGross
		{
			get
			{
				return LoweredPrice*Sales;
			}
		}

		public override decimal NovyNet
		{
			get
			{
				// With the same numbers, NovyGross is 10000 and this gives 50*200*90/100 = 9000,
				// so G2N plus NovyNet equals NovyGross.
				return LoweredPrice*Sales*(100 - FinBonus)/100;
			}
		}

		public override decimal TurnoverNet
		{
			get
			{
				return G2NKorekce*FinBonus/100;
			}
		}

		public override decimal LoweredPrice
		{
			get { return _loweredPrice; }
			set
			{
				// An unchanged value returns here, so no notifications are raised.
				if (value == _loweredPrice) return;
				_loweredPrice = value;
				// G2N depends on the lowered price too.
				UiRaisePropertyChanged("G2N");
				UiRaisePropertyChanged("NovyNet");
				UiRaisePropertyChanged("NovyGross");
				UiRaisePropertyChanged("PriceGroup");

				UiRaisePropertyChanged("LoweredPricePercentage");
				UiRaisePropertyChanged("CostPriceMargin");
			}
		}

		public override decimal G2NKorekce
		{
			get { return BonusAbsolut; }
			set
			{
				// The correction is kept in BonusAbsolut, so TurnoverNet is refreshed with it.
				BonusAbsolut = value;
				UiRaisePropertyChanged("G2NKorekce");
				UiRaisePropertyChanged("TurnoverNet");
			}
		}


		public override decimal FinBonus
		{
			get { return base.FinBonus; }
			set
			{
				// Every amount scaled by the bonus percentage is notified here; NovyGross does not
				// use FinBonus and is left out.
				base.FinBonus = value;
				UiRaisePropertyChanged("G2N_PreviousYear");
				UiRaisePropertyChanged("G2N");
				UiRaisePropertyChanged("NovyNet");
				UiRaisePropertyChanged("TurnoverNet");
			}
		}
	}
}
