/*
 * Holds the totals for a list of discount items. Recalculate hands RunAsync a computation that
 * sums three per-item values and derives the difference and its ratio, plus Refresh, which raises
 * change notifications for all five totals.
 */
using System.Linq;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types.D_FIN_BONUS
{
    public class SummaryViewModelD : SummaryViewModelBase
    {
        
        public decimal StavajiciGross { get; set; }
        public decimal NovyGross { get; set; }
        public decimal NovyNet { get; set; }
        public decimal Delta { get; set; }
        public decimal DeltaPerc { get; set; }

        private void Refresh()
        {
            RaisePropertyChanged(nameof(StavajiciGross), nameof(NovyGross), nameof(NovyNet), nameof(Delta), nameof(DeltaPerc));
        }

        private readonly object _locker = new object();

        internal void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            RunAsync(() =>
            {
                // The lock keeps overlapping recalculations from interleaving their writes; every
                // item must be a DiscountItemViewModelD, or Cast throws.
                lock (_locker)
                {
                    StavajiciGross = items.Cast<DiscountItemViewModelD>().Sum(i => i.StavajiciGross);
                    NovyGross = items.Cast<DiscountItemViewModelD>().Sum(i => i.NovyGross);
                    NovyNet = items.Cast<DiscountItemViewModelD>().Sum(i => i.NovyNet);
                    Delta = NovyNet - NovyGross;
                    // A ratio, not a percentage: NovyNet 90 and NovyGross 100 give Delta -10 and
                    // DeltaPerc -0.1, and a zero NovyGross gives 0 instead of dividing.
                    DeltaPerc = NovyGross != 0 ? Delta / NovyGross : 0;
                }
            },
            Refresh);
        }
    }
}
