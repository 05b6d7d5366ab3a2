/*
 * Carries one discount boundary: an id, a minimum percentage, a minimum amount and a bonus, held
 * as plain properties that raise no change notifications.
 */
using dalnetix.Client.Presentation.Shared;
using System;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class DiscountBoundaryViewModel : BaseViewModel
    {
        public DiscountBoundaryViewModel()
        {

        }
        public Guid Id { get; set; }
        public decimal MinPercentage { get; set; }
        public decimal MinAmount { get; set; }
        public decimal Bonus { get; set; }
    }
}
