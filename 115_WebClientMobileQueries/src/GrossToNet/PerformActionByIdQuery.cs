/*
 * Pairs an Action name string with the DiscountId Guid it refers to.
 */
using System;

namespace WebClient.Mobile.Queries.GrossToNet
{
    public class PerformActionByIdQuery
    {
        public String Action { get; set; }
        public Guid DiscountId { get; set; }
    }
}
