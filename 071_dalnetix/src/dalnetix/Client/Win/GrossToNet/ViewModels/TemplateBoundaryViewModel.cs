/*
 * Plain data for one template boundary: an id, a minimum percentage, a minimum amount and a bonus.
 */
using dalnetix.Client.Presentation.Shared;
using System;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class TemplateBoundaryViewModel : BaseViewModel
    {
        public Guid Id { get; set; }
        public decimal MinPercentage { get; set; }
        public decimal MinAmount { get; set; }
        public decimal Bonus { get; set; }
    }
}
