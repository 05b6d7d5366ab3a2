/*
 * Holds the order totals for this discount type together with copies converted by the rate from
 * GetRate. Recalculate computes them through RunAsync with Refresh as the callback that raises
 * change notifications. The properties do not notify on their own, so views see new values only
 * after Refresh.
 */
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using System.Linq;

namespace Dalnetix.Client.Win.GrossToNet.Types.F_FB_TO_AUTOMAT
{
	public class SummaryViewModelF : SummaryViewModelBase
	{
		public decimal VyseZakladuFb { get; set; }

		public decimal VyseObjednavkyCv { get; set; }

		public decimal VyseObjednavkyNet { get; set; }

		public decimal VyseFbObjednavky { get; set; }

		public decimal VyseZakladuFbUsd { get; set; }

		public decimal VyseObjednavkyCvUsd { get; set; }

		public decimal VyseObjednavkyNetUsd { get; set; }

		public decimal VyseFbObjednavkyUsd { get; set; }

		private readonly object locker = new object();

		public void Refresh()
		{
			RaisePropertyChanged("VyseZakladuFb");
			RaisePropertyChanged("VyseObjednavkyCv");
			RaisePropertyChanged("VyseObjednavkyNet");
			RaisePropertyChanged("VyseFbObjednavky");
			RaisePropertyChanged("VyseZakladuFbUsd");
			RaisePropertyChanged("VyseObjednavkyCvUsd");
			RaisePropertyChanged("VyseObjednavkyNetUsd");
			RaisePropertyChanged("VyseFbObjednavkyUsd");
		}

		/// <summary>
		/// Every item must be a DiscountItemViewModelF, or the cast throws. The lock keeps
		/// concurrent runs from interleaving writes. VyseZakladuFb counts only lines whose
		/// ExistujiciSnizenaCena is zero, while the other sums count all lines. Example: lines with
		/// ObratCV 1000 and 500, where the second has a reduced price, give 1000 and 1500.
		/// </summary>
		internal void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
		{
			RunAsync(() =>
			{
				lock (locker)
				{
					decimal eurUsdRate = GetRate();

					VyseZakladuFb = items.Where(i => i.ExistujiciSnizenaCena == decimal.Zero).Sum(i => ((DiscountItemViewModelF)i).ObratCV);
					VyseObjednavkyCv = items.Sum(i => ((DiscountItemViewModelF)i).ObratCV);
					VyseObjednavkyNet = items.Sum(i => ((DiscountItemViewModelF)i).ObratNet);
					VyseFbObjednavky = items.Sum(i => ((DiscountItemViewModelF)i).ObratFb);

					VyseZakladuFbUsd = VyseZakladuFb * eurUsdRate;
					VyseObjednavkyCvUsd = VyseObjednavkyCv * eurUsdRate;
					VyseObjednavkyNetUsd = VyseObjednavkyNet * eurUsdRate;
					VyseFbObjednavkyUsd = VyseFbObjednavky * eurUsdRate;
				}
			}, Refresh);
		}
	}
}
