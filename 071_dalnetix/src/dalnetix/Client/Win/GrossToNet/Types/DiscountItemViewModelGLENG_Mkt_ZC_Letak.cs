using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
	/// <summary>
	/// Item of the marketing ZC leaflet type; net is gross less bonus, without the lowered-price
	/// calculation.
	/// </summary>
	public class DiscountItemViewModelGLENG_Mkt_ZC_Letak : DiscountItemViewModelGLENB_ZC_Letak
	{
		public override G2NDiscountItemDto CreateDto()
		{
			// This carries the product's Sap, name and SUKL code, and its validity
			// dates, in the DTO.
			G2NDiscountItemDto dto = new G2NDiscountItemDto
			{
				Id = this.Id,
				Product = new ProductDto()
				{
					Id = this.ProductId,
					Sap = this.ProductSap,
					Name = this.ProductName,
					Sukl = this.ProductSUKL
				},
				EstimatedAmount = this.EstimatedAmount,
				Note = this.Note,
				ValidFrom = this.ValidFrom,
				ValidTo = this.ValidTo,
				BonusAbsolut = this.BonusAbsolut,
				Gross = this.Gross
			};
			return dto;
		}

		public static DiscountItemViewModelGLENG_Mkt_ZC_Letak Create(G2NDiscountItemDto obj)
		{
			// Validity dates are read from the DTO here, so items built by this method keep
			// them.
			return new DiscountItemViewModelGLENG_Mkt_ZC_Letak
			{
				Id = obj.Id,
				ProductName = obj.Product.Name,
				ProductSap = obj.Product.Sap,
				ProductSUKL = obj.Product.Sukl,
				ProductPrice = obj.CenaVyrobce,
				ProductId = obj.Product.Id,
				Note = obj.Note,
				ValidFrom = obj.ValidFrom,
				ValidTo = obj.ValidTo,
				BonusAbsolut = obj.BonusAbsolut,
				Gross = obj.Gross,
				EstimatedAmount = obj.EstimatedAmount
			};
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
			// For example, 1000 gross with a 150 bonus gives 850 net.
			get { return this.Gross - BonusAbsolut; }
		}

		public override decimal Gross
		{
			get
			{
				return base.Gross;
			}
			set
			{
				// Changing Gross also raises TurnoverNet, so a binding to TurnoverNet is refreshed
				// by this setter.
				base.Gross = value;
				UiRaisePropertyChanged("TurnoverNet");
				UiRaisePropertyChanged("Gross");				
			}
		}

	}
}
