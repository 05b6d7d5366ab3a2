/*
 * Totals a discount's items into previous and current gross, bonus and net sums, counting only
 * items whose FinBonus is positive. The sums are computed through RunAsync inside a lock. Refresh,
 * passed to RunAsync with that work, raises change notifications for all six totals, because the
 * auto-properties raise none themselves.
 */
using welvolor.dalnetix.Client.Win.Base.Services;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using System.Linq;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class SummaryViewModelGLENB_ZC_Letak : SummaryViewModelBase
    {
        public decimal MinulyGross { get; set; }
		public decimal AktualniGross { get; set; }
		public decimal MinulyG2N { get; set; }
		public decimal AktualniG2N { get; set; }
		public decimal AktualniNet { get; set; }
		public decimal CelkovyFBPerc { get; set; }

		/// <summary>
		/// Makes overlapping recalculations run one at a time, so one set of totals is not mixed
		/// with another.
		/// </summary>
		private object locker = new object();
		public void Refresh()
		{
			RaisePropertyChanged("MinulyGross");
			RaisePropertyChanged("AktualniGross");
			RaisePropertyChanged("MinulyG2N");
			RaisePropertyChanged("AktualniG2N");
			RaisePropertyChanged("AktualniNet");
			RaisePropertyChanged("CelkovyFBPerc");
		}
		public override void Recalculate(dalnetix.Client.Win.Base.UIControls.ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
		{
			RunAsync(() =>
			{
                lock (locker)
                {
                    // The cast requires every item to be a DiscountItemViewModelGLENB_ZC_Letak;
                    // any other item type throws.
                    MinulyGross = items.Cast<DiscountItemViewModelGLENB_ZC_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.GrossPreviousYear);
                    AktualniGross = items.Cast<DiscountItemViewModelGLENB_ZC_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.NovyGross);
                    MinulyG2N = items.Cast<DiscountItemViewModelGLENB_ZC_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.G2N_PreviousYear);
                    AktualniG2N = items.Cast<DiscountItemViewModelGLENB_ZC_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.G2N);
                    AktualniNet = items.Cast<DiscountItemViewModelGLENB_ZC_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.NovyNet);
                    // This is a fraction, not a percentage: a G2N of 1000 over a NovyGross of
                    // 10000 gives 0.1. A zero gross gives 0 instead of dividing by zero.
                    CelkovyFBPerc = items.Cast<DiscountItemViewModelGLENB_ZC_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.NovyGross) == 0 ? 0 :
                         items.Cast<DiscountItemViewModelGLENB_ZC_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.G2N) /
                         items.Cast<DiscountItemViewModelGLENB_ZC_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.NovyGross); ;
                }

            }, Refresh);

		}
	}
}
