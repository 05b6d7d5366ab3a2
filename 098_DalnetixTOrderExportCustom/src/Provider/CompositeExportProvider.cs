/*
 * Exports each order by offering it to a list of single-order providers in turn until one returns
 * a final result, which the base class then handles. Status checks aren't supported and always
 * throw.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Provider
{
    public class CompositeExportProvider : BaseExportProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<CompositeExportProvider>();

        public CompositeExportProvider()
        {
            Name = "Composite";
        }

        protected IList<ISingleExportProvider> Providers { get; set; }

        public override void Export(List<TransferOrderDto> orders)
        {
            foreach (var order in orders)
                Export(order);
        }

        /// <summary>
        /// Closed and Pending results pass the order to the next provider. The first other result
        /// is handled and ends the export, and an exception fails the order without trying the
        /// rest. If every provider passes, the order is handled as Closed when all returned Closed,
        /// otherwise as Pending. With no providers, allClosed stays true and the order is handled
        /// as Closed.
        /// </summary>
        private void Export(TransferOrderDto order)
        {
            var allClosed = true;

            foreach (var provider in Providers)
            {
                try
                {
                    Log.Information("Exporting using provider " + provider.Name);
                    var result = provider.Export(order);
                    if (result.Status == OrderResultStatus.Closed || result.Status == OrderResultStatus.Pending)
                    {
                        allClosed &= (result.Status == OrderResultStatus.Closed);
                        continue;
                    }
                    HandleResult(result);
                    return;
                }
                catch (Exception e)
                {
                    var msg = $"Provider {provider.Name} failed, cancelling export: {e}";
                    Log.Error(msg);
                    HandleResult(new OrderResult(order, OrderResultStatus.Failed, msg, false));
                    return;
                }
            }

            HandleResult(new OrderResult(order, allClosed ? OrderResultStatus.Closed : OrderResultStatus.Pending, null, false));
        }

        public override void CheckStatus(List<TransferOrderDto> orders)
        {
            throw new NotImplementedException("Don't know which provider should check the status");
        }
    }
}
