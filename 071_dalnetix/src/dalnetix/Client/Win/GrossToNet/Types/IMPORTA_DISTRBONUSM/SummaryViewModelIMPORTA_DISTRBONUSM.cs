/*
 * Keeps running totals of absolute bonus and amount for distributor bonus import rows. Recalculate
 * passes the summing step to RunAsync under a private lock, with Refresh as the follow-up. Refresh
 * then raises change notifications so bindings reread both totals.
 */
using System.Linq;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;

namespace Dalnetix.Client.Win.GrossToNet.Types.IMPORTA_DISTRBONUSM
{
    public class SummaryViewModelIMPORTA_DISTRBONUSM : SummaryViewModelBase
    {
        /// <summary>
        /// These are plain auto-properties, so bound controls see new values only after Refresh
        /// runs.
        /// </summary>
        public decimal TotalDiscount { get; set; }
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// Serializes overlapping recalculations so that two runs cannot interleave their writes to
        /// the totals.
        /// </summary>
        private readonly object _locker = new object();

        public void Refresh()
        {
            this.RaisePropertyChanged(nameof(TotalDiscount));
            this.RaisePropertyChanged(nameof(TotalAmount));
        }

        public override void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            this.RunAsync(() =>
                          {
                              lock (this._locker)
                              {
                                  // Cast throws if any item is another row type. An empty
                                  // collection gives 0 for both totals.
                                  this.TotalDiscount = items.Cast<DiscountItemViewModelIMPORTA_DISTRBONUSM>().Sum(i => i.BonusAbsolut);
                                  this.TotalAmount = items.Cast<DiscountItemViewModelIMPORTA_DISTRBONUSM>().Sum(i => i.Amount);
                              }
                          }, Refresh);
        }
    }
}
