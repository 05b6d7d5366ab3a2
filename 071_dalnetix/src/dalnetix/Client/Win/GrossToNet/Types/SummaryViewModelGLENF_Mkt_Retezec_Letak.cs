/*
 * Keeps three totals for the chain leaflet discount over the items whose bonus is above zero:
 * their gross, the bonus to pay out and their net turnover. Recalculate computes them off the UI
 * thread under a lock, then calls Refresh to raise change notifications for the three totals.
 */
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using System.Linq;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class SummaryViewModelGLENF_Mkt_Retezec_Letak : SummaryViewModelBase
	{
		/// <summary>
		/// Celkový gross za položky (pouze za položky, ke kterým byla zaznamenána odměna, řádkové BonusAbsolut > 0)
		/// </summary>
		public decimal RealnyGross { get; set; }

		/// <summary>
		/// Čistá k výplatě
		/// </summary>
		public decimal G2NKVyplate { get; set; }

		public decimal RealnyNet { get; set; }

		public void Refresh()
		{
			this.RaisePropertyChanged("RealnyGross");
			this.RaisePropertyChanged("G2NKVyplate");
			this.RaisePropertyChanged("RealnyNet");
		}

		private object locker = new object();

		public override void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
		{
			RunAsync(() =>
			{
				lock (locker)
				{
					// Cast throws if any item is of another type. Items with a zero or negative
					// bonus are left out of all three sums.
					RealnyGross = items.Cast<DiscountItemViewModelGLENF_Mkt_Retezec_Letak>().Where(x => x.BonusAbsolut > decimal.Zero).Sum(i => i.Gross);
					G2NKVyplate = items.Cast<DiscountItemViewModelGLENF_Mkt_Retezec_Letak>().Where(x => x.BonusAbsolut > decimal.Zero).Sum(i => i.BonusAbsolut);
					RealnyNet = items.Cast<DiscountItemViewModelGLENF_Mkt_Retezec_Letak>().Where(x => x.BonusAbsolut > decimal.Zero).Sum(i => i.TurnoverNet);
				}
			},
			this.Refresh);
		}
	}
}
