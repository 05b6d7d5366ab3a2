/*
 * Summary variant that reuses the totals of SummaryViewModel0 but takes Delta, Korekce and G2NBySD
 * from the corrected and original gross-to-net amounts of the checked rows.
 */
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using System.Linq;

namespace Dalnetix.Client.Win.GrossToNet.Types.Q_FIN_BONUS_KOREKCE
{
    public class SummaryViewModel8 : SummaryViewModel0
    {
        public decimal RealPrice { get; set; }
        /// <summary>
        /// Hides the base Refresh rather than overriding it. It adds RealPrice to the notified
        /// properties and leaves out SalesByDistributors.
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
            this.RaisePropertyChanged("RealPrice");
        }
        
        
        /// <summary>
        /// A separate lock from the base class's private one.
        /// </summary>
        object locker = new object();

        public override void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            RunAsync(() =>
            {
                lock (locker)
                {
                    // The expected totals and SalesByDistributors are not recomputed here, so they
                    // keep their previous values.
                    NovyGross = items.Cast<DiscountItemViewModelQ>().Where(x => x.Checked).Sum(i => i.NovyGross);
                    NovyNet = items.Cast<DiscountItemViewModelQ>().Where(x => x.Checked).Sum(i => i.NovyNet);
                    // Delta here is the corrected bonus amount, not net minus gross as in the
                    // base.
                    Delta = items.Cast<DiscountItemViewModelQ>().Where(x => x.Checked).Sum(i => i.G2NKorekce);
                    DeltaPerc = NovyGross == 0 ? 0 : Delta / NovyGross;
                    // The opposite sign of the item Korekce. For example, G2NKorekce 80 and G2N
                    // 100 give -20.
                    Korekce = items.Cast<DiscountItemViewModelQ>().Where(x => x.Checked).Sum(i => i.G2NKorekce - i.G2N);
                    // Not negated, unlike the base class.
                    G2NBySD = items.Cast<DiscountItemViewModelQ>().Where(x => x.Checked).Sum(i => i.G2N);
                }
            }, Refresh);
        }
    }
}
