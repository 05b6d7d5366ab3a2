/*
 * Recalculate hands RunAsync a job that takes the lock on locker, with Refresh passed as the
 * second action.
 */
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;

namespace Dalnetix.Client.Win.GrossToNet.Types.M_MRKTSHARE_SELLIN
{
    public class SummaryViewModelM : SummaryViewModelBase
    {
        private object locker = new object();
        public void Refresh() { }

        internal void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            RunAsync(() =>
            {
                lock (locker) { }
            }, Refresh);
        }
    }

}
