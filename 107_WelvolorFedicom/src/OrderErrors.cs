/*
 * Error kinds for an order, each owning one distinct bit, so several can be combined in a single
 * value with bitwise OR.
 */
using System;

namespace Welvolor.Fedicom
{
    [Flags]
    public enum OrderErrors
    {
        /// <summary>
        /// Zero sets no bit, so it means no error; HasFlag(None) is true for every value.
        /// </summary>
        None = 0b_0000_0000_0000,
        Totals = 0b_0000_0000_0001,
        ShippingDayOfWeek = 0b_0000_0000_0010,
        ShippingDate = 0b_0000_0000_0100,
        Wholesaler = 0b_0000_0000_1000,
        CompanyBilling = 0b_0000_0001_0000,
        Discount = 0b_0000_0010_0000,
        PaymentPostpone = 0b_0000_0100_0000,
        CargoPostpone = 0b_0000_1000_0000,
        CooperativeCharge = 0b_0001_0000_0000,
        ServiceConditions = 0b_0010_0000_0000,
        OrderType = 0b_0100_0000_0000,
        Rejected = 0b_1000_0000_0000
    }
}
