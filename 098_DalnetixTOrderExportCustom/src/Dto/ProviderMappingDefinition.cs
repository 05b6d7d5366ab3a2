using System;
using System.Collections.Generic;
using Dalnetix.TOrder.Export.Contract;

namespace Dalnetix.TOrder.Export.Custom.Dto
{
    /// <summary>
    /// One rule of the export mapping: the provider that exports orders of the listed states,
    /// templates and distributors. A list left null matches any value.
    /// </summary>
    public class ProviderMappingDefinition
    {
        public IExportProvider Provider { get; set; }

        public List<Guid> StateIds { get; set; }

        public List<Guid> TemplateIds { get; set; }

        public List<Guid> DistributorIds { get; set; }

        /// <summary>
        /// The provider is run every cycle, with an empty batch when no order maps to it, so its
        /// status check still happens.
        /// </summary>
        public bool WillRunCheckEvenWithoutOrders { get; set; }
    }
}
