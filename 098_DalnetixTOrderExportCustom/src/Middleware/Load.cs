/*
 * Fetches the orders waiting for the StartExportToDistributor action, optionally limited to the
 * last LoadOnlyLastDays days and to orders dated no later than today.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVONOR.Core;
using Dalnetix.Core;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public class Load : IOrderWorker
    {
        private readonly GenericOrderHandler _orderHandler;

        public int IntervalInMinutes => 30;
        public bool SkipFutureOrders { get; set; }
        public int? LoadOnlyLastDays { get; set; }

        public Load(GenericOrderHandler orderHandler)
        {
            _orderHandler = orderHandler;
        }

        public IEnumerable<TransferOrderDto> DoWork()
        {
            // With SkipFutureOrders the upper bound is tomorrow, passed through ToUtcDate.
            var toDate = !SkipFutureOrders ? (DateTime?) null :
                DateTime.Today.AddDays(1).ToUtcDate();
            // Example: LoadOnlyLastDays 7 sets the lower bound to today minus seven days.
            var fromDate = !LoadOnlyLastDays.HasValue ? (DateTime?) null :
                DateTime.Today.AddDays(LoadOnlyLastDays.Value * -1).ToUtcDate();

            var orders = _orderHandler.GetOrders(ExportAction.StartExportToDistributor, fromDate, toDate);
            if (SkipFutureOrders)
            {
                // This filter compares the order's own date with today's local date and drops
                // orders dated tomorrow that passed the date bound.
                orders = orders.Where(x => x.Date.Date <= DateTime.Today).ToList();
            }
            return orders;
        }
    }
}
