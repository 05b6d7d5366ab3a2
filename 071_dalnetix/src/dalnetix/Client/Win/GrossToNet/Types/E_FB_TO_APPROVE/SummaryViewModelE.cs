/*
 * Holds the order totals for this discount type together with copies converted by the rate from
 * GetRate. Recalculate computes them through RunAsync and passes Refresh to it as the callback
 * that raises change notifications. The properties raise no notification themselves, so Refresh is
 * what updates bound views.
 */
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using System.Linq;

namespace Dalnetix.Client.Win.GrossToNet.Types.E_FB_TO_APPROVE
{
	public class SummaryViewModelE : SummaryViewModelBase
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
		/// Every item must be a DiscountItemViewModelE, or the cast throws. The lock keeps
		/// concurrent calls from interleaving writes to the eight totals. Example: lines with
		/// ObratCV 1000 and no reduced price and 500 with a reduced price give VyseZakladuFb 1000
		/// and VyseObjednavkyCv 1500. Each converted total is its base total times the single rate
		/// read at the start.
		/// </summary>
		internal void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
		{
			RunAsync(() =>
			{
				lock (locker)
				{
					decimal eurUsdRate = GetRate();

					VyseZakladuFb = items.Where(i => i.ExistujiciSnizenaCena == decimal.Zero).Sum(i => ((DiscountItemViewModelE)i).ObratCV);
					VyseObjednavkyCv = items.Sum(i => ((DiscountItemViewModelE)i).ObratCV);
					VyseObjednavkyNet = items.Sum(i => ((DiscountItemViewModelE)i).ObratNet);
					VyseFbObjednavky = items.Sum(i => ((DiscountItemViewModelE)i).ObratFb);

					VyseZakladuFbUsd = VyseZakladuFb * eurUsdRate;
					VyseObjednavkyCvUsd = VyseObjednavkyCv * eurUsdRate;
					VyseObjednavkyNetUsd = VyseObjednavkyNet * eurUsdRate;
					VyseFbObjednavkyUsd = VyseFbObjednavky * eurUsdRate;
				}
			}, Refresh);
		}
	}
}
