/*
 * Runs only when the scheduler reports the AutoRetryMappingFactory task of "TOexporter" as ready.
 * It fetches the AutoOrder orders and lets the subclass decide for each one whether to resend it,
 * mark it FailAuto or leave it alone. At the end it records the run on the schedule with a status
 * text.
 */
using System;
using System.Linq;
using Dalnetix.Scheduler.Service.Contract;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware;

public abstract class BaseRetry : IOrderWorker {
	private const string SchedulerName = "TOexporter";
	private static readonly ILogger Log = Serilog.Log.ForContext<BaseRetry>();

	protected abstract bool? AllowedToSend(TransferOrderDto order);

	protected ISchedulerService SchedulerService { get; set; }
	protected GenericOrderHandler OrderHandler { get; set; }

	public int IntervalInMinutes => 30;

	/// <inheritdoc />
	public System.Collections.Generic.IEnumerable<TransferOrderDto> DoWork() {
		var schedule = SchedulerService.GetReady(SchedulerName).FirstOrDefault(s => s.Task == "AutoRetryMappingFactory");
		if (schedule == null) yield break;

		string msg = null;

		System.Collections.Generic.List<TransferOrderDto> orders;
		try {
			orders = OrderHandler.GetOrders(ExportAction.AutoOrder);
		} catch (Exception ex) {
			Log.Error(ex, "Unable to fetch orders for retry");
			msg = $"Failed ({ex.Message})";
			orders = null;
		}

		if (orders != null) {
			if (orders.Any()) {
				foreach (var order in orders) {
					bool? isAllowed;
					try {
						isAllowed = AllowedToSend(order);
						// Null means no action for this order, and the order is not yielded.
						if (!isAllowed.HasValue) {
							continue;
						}

						// True performs AutoOrder again and yields the order. False performs
						// FailAuto.
						var action = isAllowed.Value ? ExportAction.AutoOrder : ExportAction.FailAuto;
						OrderHandler.PerformAction(order, action);
					} catch (Exception ex) {
						Log.Error(ex, "Unable to retry order {Id}", order.Id);
						msg = $"Failed ({ex.Message})";
						continue;
					}

					if (isAllowed.HasValue && isAllowed.Value) {
						yield return order;
					}
				}

				// ??= keeps the last per-order failure message. The OK count includes skipped
				// orders and failed orders.
				msg ??= $"OK ({orders.Count} orders)";
			} else {
				msg = "No orders";
			}
		} else {
			msg = "Failed";
		}

		SchedulerService.MarkRun(schedule.Id, msg);
	}
}
