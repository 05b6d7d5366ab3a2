/*
 * Pairs a discount with a DataSet of searched data, for binding.
 */
using dalnetix.Client.Presentation.Shared;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class ActualConditionsViewModel : BaseViewModel
    {
        public G2NDiscountDto Discount { get; set; }
        public System.Data.DataSet SearchedData { get; set; }
    }
}
