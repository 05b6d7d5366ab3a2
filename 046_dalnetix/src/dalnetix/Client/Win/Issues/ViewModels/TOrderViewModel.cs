/*
 * Holds a TOrder id and name.
 */
using System;

namespace Dalnetix.Client.Win.Issues.ViewModels;

public class TOrderViewModel
{
    public Guid TOrderId { get; set; }
    public string TOrderName { get; set; }
}
