/*
 * Groups orders by the export provider that will send them. Each order is matched against the
 * configured Mapping: mappings whose StateIds contain the order's state are tried first, then
 * mappings with no StateIds. Inside each group a template-and-distributor match beats a
 * template-only match, which beats a distributor-only match, which beats a catch-all mapping.
 * Orders with no provider are marked with the AppError action and left out of the result.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Export.Custom.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public class Map : IProviderMapper
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<Map>();

        public List<ProviderMappingDefinition> Mapping { get; set; }
        protected GenericOrderHandler OrderHandler { get; set; }

        public Dictionary<IExportProvider, List<TransferOrderDto>> MapToProviders(IEnumerable<TransferOrderDto> orders)
        {
            // A null input yields an empty dictionary, and no providers are added for
            // WillRunCheckEvenWithoutOrders.
            if (orders == null) return new Dictionary<IExportProvider, List<TransferOrderDto>>();

            var res = new Dictionary<IExportProvider, List<TransferOrderDto>>();

            foreach (var order in orders)
            {
                var exProv = GetProvider(order);
                if (exProv == null)
                {
                    Log.Warning("Can't find export provider for order '{0}'", order.Id);
                    // The order gets AppError and is skipped, so it appears under no provider.
                    OrderHandler.PerformAction(order, ExportAction.AppError, "Can't find export provider", false);
                    continue;
                }

                if (!res.ContainsKey(exProv))
                {
                    res.Add(exProv, new List<TransferOrderDto>());
                }
                res[exProv].Add(order);
            }

            // Providers flagged WillRunCheckEvenWithoutOrders still get an entry, with an empty
            // list, so they run. Presence is checked by provider Name.
            foreach (var map in Mapping.Where(x => x.WillRunCheckEvenWithoutOrders && !res.Keys.Any(ress => ress.Name == x.Provider.Name)))
            {
                res.Add(map.Provider, new List<TransferOrderDto>());
            }


            return res;
        }

        private IExportProvider GetProvider(TransferOrderDto order)
        {
            // A mapping whose StateIds exist but lack the order's state is never used for that
            // order.
            var prov = GetProviderForState(Mapping.Where(m => m.StateIds?.Contains(order.State.Id) == true).ToList(), order);
            if (prov != null) return prov;
            prov = GetProviderForState(Mapping.Where(m => m.StateIds == null).ToList(), order);
            return prov;
        }

        /// <summary>
        /// Within each tier the first matching mapping in list order wins. Example: template T with
        /// distributor D matches a mapping listing T and D ahead of one listing only T.
        /// </summary>
        private static IExportProvider GetProviderForState(IList<ProviderMappingDefinition> mapping, TransferOrderDto order)
        {
            //priority - template,distributorid
            var providerMappingDefinition = mapping
                .Where(m => m.TemplateIds != null && m.DistributorIds != null)
                .SelectMany(m => m.TemplateIds, (m, t) => new { m, t })
                .SelectMany(a => a.m.DistributorIds, (a, d) => new { a, d })
                .Where(x => x.a.t == order.TemplateId && x.d == order.DistributorId)
                .Select(x => x.a.m.Provider)
                .FirstOrDefault();
            if (providerMappingDefinition != null) return providerMappingDefinition;

            //priority - template
            providerMappingDefinition = mapping
                .Where(m => m.TemplateIds != null && m.DistributorIds == null)
                .SelectMany(m => m.TemplateIds, (m, t) => new { m, t })
                .Where(x => x.t == order.TemplateId)
                .Select(x => x.m.Provider)
                .FirstOrDefault();
            if (providerMappingDefinition != null) return providerMappingDefinition;

            //priority - distributorid
            providerMappingDefinition = mapping
                .Where(m => m.TemplateIds == null && m.DistributorIds != null)
                .SelectMany(m => m.DistributorIds, (m, d) => new { m, d })
                .Where(x => x.d == order.DistributorId)
                .Select(x => x.m.Provider)
                .FirstOrDefault();
            if (providerMappingDefinition != null) return providerMappingDefinition;

            //default 
            providerMappingDefinition = mapping
                .Where(m => m.TemplateIds == null && m.DistributorIds == null)
                .Select(m => m.Provider)
                .FirstOrDefault();
            return providerMappingDefinition;
        }
    }
}
