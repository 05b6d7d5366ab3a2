/*
 * A summary view model for K discounts. Recalculate passes RunAsync a step that only takes the
 * private lock, with Refresh as the follow-up, and Refresh has an empty body.
 */
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;

namespace Dalnetix.Client.Win.GrossToNet.Types.K_SELLIN_OBRAT_LEK
{
    public class SummaryViewModelK : SummaryViewModelBase
    {
        /// <summary>
        /// This is internal and declared without override, so it is a separate method and not an
        /// override of a base Recalculate.
        /// </summary>
        internal void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            this.RunAsync(() =>
                          {
                              lock (this.locker)
                              {
                              }
                          }, () => this.Refresh());
        }

        public void Refresh()
        {
        }

        private object locker = new object();
    }
}
