/*
 * Lets the retry run send an order only while its shipping date, or its order date when it has
 * none, is within MaxRetryDays of today.
 */
using System;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Custom.Middleware;

public class AutoRetry : BaseRetry {
	protected int MaxRetryDays { get; set; }

	/// <inheritdoc />
	protected override bool? AllowedToSend(TransferOrderDto order) {
		// Zero or less turns the limit off. With 3 days, an order dated the 1st stays allowed
		// through the 4th. Null is never returned, so every order gets an action.
		if (MaxRetryDays > 0) {
			return (order.ShippingDate ?? order.Date).AddDays(MaxRetryDays) >=
				DateTime.Today;
		} else {
			return true;
		}
	}
}
