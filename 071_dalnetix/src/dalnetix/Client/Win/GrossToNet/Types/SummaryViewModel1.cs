/*
 * Summary view model whose Recalculate runs a step through RunAsync and then calls Refresh from
 * the completion delegate.
 */
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using ReactiveUI;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class SummaryViewModel1 : SummaryViewModelBase
    {
        public void Refresh()
        {
        }

        internal void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            RunAsync(delegate
            {
                lock (locker)
                {
                };
            }, delegate
            {
                Refresh();
            });
        }

        /// <summary>
        /// Lock object taken by the background step of Recalculate.
        /// </summary>
        private object locker = new object();
    }
}
