/*
 * Summary for the GLENG_Mkt_ZC_Letak discount. Recalculate runs in the background and, under a
 * lock, sums Gross, BonusAbsolut and TurnoverNet over the items with a positive BonusAbsolut. It
 * passes Refresh to RunAsync to raise change notifications for the three totals.
 */
using System.Linq;
using Dalnetix.Client.Win.GrossToNet.ViewModels;


namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class SummaryViewModelGLENG_Mkt_ZC_Letak : SummaryViewModelBase
	{
		/// <summary>
		/// Overlapping recalculations take this lock in turn, so the three totals are written
		/// together.
		/// </summary>
		private object locker = new object();
		public decimal RealnyGross { get; set; }
		public decimal G2NKVyplate { get; set; }
		public decimal RealnyNet { get; set; }


		public void Refresh()
		{
			RaisePropertyChanged( "RealnyGross" );
			RaisePropertyChanged( "G2NKVyplate" );
			RaisePropertyChanged( "RealnyNet" );
		}

		public override void Recalculate( dalnetix.Client.Win.Base.UIControls.ItemsChangeObservableCollection<DiscountItemViewModelBase> items )
		{
			RunAsync(
				() =>
				{

					lock ( locker )
					{
						// Every item must be a DiscountItemViewModelGLENG_Mkt_ZC_Letak, or Cast
						// throws. With bonuses of 10, 0 and -5, only the first item is counted,
						// unlike ChangedItems, which keeps negative bonuses.
						RealnyGross = items.Cast<DiscountItemViewModelGLENG_Mkt_ZC_Letak>().Where( x => x.BonusAbsolut > 0 )
							.Sum( ( i ) => i.Gross );
						G2NKVyplate = items.Cast<DiscountItemViewModelGLENG_Mkt_ZC_Letak>().Where( x => x.BonusAbsolut > 0 )
							.Sum( ( i ) => i.BonusAbsolut );
						RealnyNet = items.Cast<DiscountItemViewModelGLENG_Mkt_ZC_Letak>().Where( x => x.BonusAbsolut > 0 )
							.Sum( ( i ) => i.TurnoverNet );
					}
				}, Refresh );
		}
    }
}
