/*
 * Sums the discount rows of a financial-bonus correction into summary totals. Recalculate does the
 * summing inside RunAsync under a lock held by the instance, and hands Refresh to RunAsync with
 * the work. Refresh raises a change notification for every total so that bound views reread them.
 * Only checked rows feed the new gross and net, the correction, the gross-to-net and the
 * per-distributor totals, while the expected totals cover all rows.
 */
using System.Collections.Generic;
using System.Linq;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;

namespace Dalnetix.Client.Win.GrossToNet.Types.Q_FIN_BONUS_KOREKCE
{
    public class SummaryViewModel0 : SummaryViewModelBase
    {
        public List<SalesViewModel> SalesByDistributors { get; set; }
        public decimal NovyGross { get; set; }
        public decimal NovyNet { get; set; }
        public decimal Delta { get; set; }
        public decimal DeltaPerc { get; set; }
        public decimal OcekavanyGross { get; set; }
        public decimal OcekavanyNet { get; set; }
        public decimal OcekavanyDelta { get; set; }
        public decimal OcekavanyDeltaPerc { get; set; }
        public decimal Korekce { get; set; }
        public decimal G2NBySD { get; set; }

        /// <summary>
        /// Raises notifications only and does not recompute anything, so it must follow Recalculate
        /// to show fresh totals.
        /// </summary>
        public void Refresh()
        {
            this.RaisePropertyChanged("NovyGross");
            this.RaisePropertyChanged("NovyNet");
            this.RaisePropertyChanged("Delta");
            this.RaisePropertyChanged("DeltaPerc");
            this.RaisePropertyChanged("Korekce");
            this.RaisePropertyChanged("G2NBySD");
            this.RaisePropertyChanged("OcekavanyGross");
            this.RaisePropertyChanged("OcekavanyNet");
            this.RaisePropertyChanged("OcekavanyDelta");
            this.RaisePropertyChanged("OcekavanyDeltaPerc");
            this.RaisePropertyChanged("SalesByDistributors");
        }
        
        /// <summary>
        /// Serializes concurrent Recalculate runs on this instance, so one run never reads totals
        /// another run has half written.
        /// </summary>
        object locker = new object();
        
        public override void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            RunAsync(() =>
            {
                lock (locker)
                {
                    // Cast throws InvalidCastException if any row in the collection is not a
                    // DiscountItemViewModelQ.
                    NovyGross = items.Cast<DiscountItemViewModelQ>().Where(x => x.Checked).Sum(i => i.NovyGross);
                    NovyNet = items.Cast<DiscountItemViewModelQ>().Where(x => x.Checked).Sum(i => i.NovyNet);
                    Delta = NovyNet - NovyGross;
                    // Stored as a fraction, not a percentage, and zero when gross is zero. For
                    // example, gross 1000 and net 900 give Delta -100 and DeltaPerc -0.1.
                    DeltaPerc = NovyGross == 0 ? 0 : Delta / NovyGross;
                    Korekce = items.Cast<DiscountItemViewModelQ>().Where(x => x.Checked).Sum(i => i.Korekce);
                    // Negated, so a positive item G2N shows as a negative total.
                    G2NBySD = items.Cast<DiscountItemViewModelQ>().Where(x => x.Checked).Sum(i => -i.G2N);
                    // A positive EstimatedAmount replaces the computed amount times lowered price.
                    // Unlike the totals above, this sum includes unchecked rows.
                    OcekavanyGross = items.Sum(x => x.EstimatedAmount > 0 ? x.EstimatedAmount :  x.Amount*x.LoweredPrice);
                    // For example, amount 10, price 50 and bonus 20 give 10 * 50 * 0.8 = 400.
                    OcekavanyNet = items.Sum(x => x.EstimatedAmount > 0 ? x.EstimatedAmount : x.Amount*x.LoweredPrice*(1 - x.FinBonus/100));
                    OcekavanyDelta = OcekavanyNet - OcekavanyGross;
                    OcekavanyDeltaPerc = OcekavanyGross == 0 ? 0 : OcekavanyDelta/OcekavanyGross;
                    // Merges the per-distributor sales of checked rows into one entry per
                    // DistributorId. The discounts are summed before taking the absolute value, so
                    // mixed signs offset each other.
                    SalesByDistributors = items.Cast<DiscountItemViewModel0>().Where(x => x.Checked).SelectMany(x => x.SalesByDistributor).GroupBy(x => x.DistributorId).Select(k =>
                    {
                        var cols = k.ToList();
                        return new SalesViewModel
                        {
                            DistributorId = k.Key,
                            Sales = cols.Sum(x => x.Sales),
                            Volume = cols.Sum(x => x.Volume),
                            G2NDiscount = System.Math.Abs(cols.Sum(x => x.G2NDiscount)),
                            G2NDiscountOriginal = System.Math.Abs(cols.Sum(x => x.G2NDiscountOriginal))
                        };
                    }).ToList();
                }
            },Refresh);
        }
    }
}
