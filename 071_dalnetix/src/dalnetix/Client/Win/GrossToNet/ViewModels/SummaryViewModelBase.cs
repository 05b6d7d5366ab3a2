/*
 * Base for discount summary view models. Both Recalculate overloads do nothing here, so derived
 * classes override the ones they need. GetRate reads the CZK-to-USD rate for RozhodneDatum from
 * the shared exchange-rate table.
 */
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using System;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class SummaryViewModelBase : BaseViewModel
    {
        public virtual void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
        }

        public virtual void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items, G2NDiscountDto parent)
        {

        }
    

        public DateTime RozhodneDatum { get; set; }
        protected decimal GetRate()
        {
            return Dalnetix.Common.Service.Contract.ET.ExchangeRates.ET.GetRate(RozhodneDatum, "CZK", "USD");
        }
    }
}
