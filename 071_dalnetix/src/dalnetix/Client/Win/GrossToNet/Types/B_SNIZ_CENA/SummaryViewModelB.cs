/*
 * Holds totals for SummaryViewModelB rows, recomputed in the background. Recalculate works under
 * _locker, so overlapping runs do not interleave their writes, and passes Refresh to RunAsync
 * together with the work. The properties raise no notifications of their own, so Refresh raises
 * them.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using dalnetix.Client.Win.Base.UIControls;
using ReactiveUI;

namespace Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA
{
    public class SummaryViewModelB : SummaryViewModelBase
    {
        readonly object _locker = new object();

        public decimal StavajiciGross { get; set; }
        public decimal NovyGross { get; set; }
        public decimal NovyNet { get; set; }
        public decimal Delta { get; set; }
        public decimal DeltaPerc { get; set; }

        public void Refresh()
        {
            RaisePropertyChanged("StavajiciGross");
            RaisePropertyChanged("NovyGross");
            RaisePropertyChanged("NovyNet");
            RaisePropertyChanged("Delta");
            RaisePropertyChanged("DeltaPerc");
        }

        /// <summary>
        /// Every item must be a DiscountItemViewModelB or the cast throws. Only rows with a
        /// positive LoweredPrice are counted.
        /// </summary>
        public override void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            RunAsync(() =>
            {
                lock (_locker)
                {
                    this.StavajiciGross = items.Cast<DiscountItemViewModelB>().Where(x => x.LoweredPrice > 0).Sum(i => i.StavajiciGross);
                    this.NovyNet = items.Cast<DiscountItemViewModelB>().Where(x => x.LoweredPrice > 0).Sum(i => i.NovyNet);
                    this.NovyGross = items.Cast<DiscountItemViewModelB>().Where(x => x.LoweredPrice > 0).Sum(i => i.NovyGross);
                    Delta = NovyNet - NovyGross;
                    // A fraction of NovyGross: NovyGross 1000 and NovyNet 800 give Delta -200 and
                    // DeltaPerc -0.2. It is 0 when NovyGross is 0.
                    DeltaPerc = NovyGross != 0 ? Delta / NovyGross : 0;
                }
            }, Refresh);
        }
    }
}
