/*
 * A DiscountViewModel0 that also implements IMultipleCustomersViewModel and has no members of its
 * own.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModelACC0 : DiscountViewModel0, IMultipleCustomersViewModel
    {
    }
}
