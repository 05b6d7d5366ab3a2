/*
 * Holds a TOrder's id and number with its issue link id.
 */
using System;

namespace Dalnetix.Client.Win.Issues.ViewModels
{
    public class IssueTOrderLinkViewModel
    {
        public Guid TOrderId { get; set; }
        public string TOrderNumber { get; set; }
        public Guid IssueLinkId { get; set; }
    }
}
