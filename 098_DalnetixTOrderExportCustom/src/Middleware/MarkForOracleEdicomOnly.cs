/*
 * Flags each order for a single exporter by its state: states in the oracle list get
 * UseAdditionalExporterOnly, states in the edicom list get UsePrimaryExporterOnly, others are
 * passed on unchanged.
 */
using System;
using System.Collections.Generic;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public class MarkForOracleEdicomOnly : IOrderPreprocessor
    {
        private readonly List<Guid> _oracleStateId;
        private readonly List<Guid> _edicomStateId;
        private static readonly ILogger Log = Serilog.Log.ForContext<MarkForOracleEdicomOnly>();

        public MarkForOracleEdicomOnly(List<Guid> oracleStateId, List<Guid> edicomStateId)
        {
            _oracleStateId = oracleStateId;
            _edicomStateId = edicomStateId;
        }

        /// <summary>
        /// Flags are set lazily, only as the caller enumerates the result.
        /// </summary>
        public IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders)
        {
            foreach (var order in orders)
            {
                // The oracle list is checked first, so a state in both lists sets only
                // UseAdditionalExporterOnly.
                if (_oracleStateId.Contains(order.State.Id))
                {
                    order.UseAdditionalExporterOnly = true;
                }
                else if (_edicomStateId.Contains(order.State.Id))
                {
                    order.UsePrimaryExporterOnly = true;
                }

                yield return order;
            }
        }
    }
}
