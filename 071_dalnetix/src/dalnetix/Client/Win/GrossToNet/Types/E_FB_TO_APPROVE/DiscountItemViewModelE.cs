/*
 * Converts discount lines between DTOs and a view model that derives three turnover figures per
 * product: ObratCV as price times amount, ObratFb as a non-positive correction from the gap
 * between BonusNaPodmince and the existing bonus, and ObratNet from either the existing reduced
 * price or the other two. The Amount and BonusNaPodmince setters raise change notifications for
 * the computed figures that depend on them, so bound views and summaries refresh.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using System;

namespace Dalnetix.Client.Win.GrossToNet.Types.E_FB_TO_APPROVE
{
	public class DiscountItemViewModelE : DiscountItemViewModelBase
	{
		private decimal _bonusNaPodmince;

		/// <summary>
		/// Only Id, product, LoweredPrice and Amount go back into the DTO; sales figures and the
		/// existing price and bonus are read by Create but never written back.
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

		public static DiscountItemViewModelE Create(G2NDiscountItemDto obj)
		{
			return new DiscountItemViewModelE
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
			get => base.Amount;
			set
			{
				// The equality guard stops the three dependent notifications when nothing changed.
				if (base.Amount == value) return;
				base.Amount = value;
				RaisePropertyChanged("ObratCV");
				RaisePropertyChanged("ObratNet");
				RaisePropertyChanged("ObratFb");
			}
		}

		public override decimal ObratCV => ProductPrice * Amount;

		/// <summary>
		/// Example without a reduced price: ProductPrice 200 and Amount 5 give ObratCV 1000; with
		/// ExistujiciFinancniBonus 10 and ObratFb -50 the result is 1000 * 0.9 - 50 = 850.
		/// </summary>
		public override decimal ObratNet
		{
			get
			{
				if (ExistujiciSnizenaCena != decimal.Zero)
					return ExistujiciSnizenaCena * Amount;
				return ObratCV * ((100m - ExistujiciFinancniBonus) / 100) + ObratFb;
			}
		}

		public decimal BonusNaPodmince
		{
			get => _bonusNaPodmince;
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
			get
			{
				// With ExistujiciFinancniBonus 10 and BonusNaPodmince 15 on ObratCV 1000 this
				// gives -50; a lower BonusNaPodmince gives a positive value that Math.Min clamps
				// to 0, and lines with a reduced price always give 0.
				return Math.Min(ExistujiciSnizenaCena != decimal.Zero ? decimal.Zero : -ObratCV * (BonusNaPodmince - ExistujiciFinancniBonus) / 100, decimal.Zero);
			}
		}
	}
}
