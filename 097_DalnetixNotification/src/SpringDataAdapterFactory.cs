/*
 * Chooses a data adapter and a template processing strategy from the short type name of the data
 * object. Each name is looked up in a mapping to a service locator object name. GetDataAdapter
 * uses Mapping, which must be configured, and wires the data and event into the adapter it
 * locates. GetStrategy uses StrategyMapping.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.ServiceLocator;
using Welvolor.Notification;
using Spring.Util;
using Serilog;

namespace Dalnetix.Notification
{
    public class SpringDataAdapterFactory : DataAdapterFactory, ITemplateProcessingStrategyFactory
    {

        private static readonly ILogger Log =
            Serilog.Log.ForContext<SpringDataAdapterFactory>();

        public IDictionary<string, string> Mapping { get; set; }
        /// <summary>
        /// Default entries map exact context type names to locator names. For example, data of type
        /// DalnetixNotificationDataContextSendEmailAction gets the
        /// "RealXmlSerializerCombinedDataAdapter" strategy.
        /// </summary>
        public IDictionary<string, string> StrategyMapping { get; set; } = new Dictionary<string, string>
        {
            {"DalnetixNotificationDataContext", "DalnetixEmailDataAdapter"},
            {"DalnetixNotificationDataContextSendEmailAction", "RealXmlSerializerCombinedDataAdapter"}
        };

        public override IDataAdapter GetDataAdapter(INotificationEvent ne, object data)
        {
            AssertUtils.ArgumentNotNull(data, "data");
            Log.Information("Inside SpringDataAdapterFactory.GetDataAdapter");
            // Type.Name has no namespace, so types with the same short name in different
            // namespaces share one mapping entry, and a subclass does not match its base's entry.
            String key = data.GetType().Name;
            Log.Information("Type of data is '{0}'", key);
            string aKey = null;
            // An unset Mapping or an unmapped type name both end in the ArgumentException below.
            if (Mapping != null && Mapping.TryGetValue(key, out aKey))
            {
                var adapter = Locator.Get<IDalnetixDataAdapter>(aKey);
                adapter.Data = data;
                adapter.Event = ne;
                switch (data)
                {
                    // Notification contexts also go through the typed SetData, so adapters that
                    // track the context separately receive it along with Data.
                    case IDalnetixNotificationDataContext ctx:
                        adapter.SetData(ctx);
                        break;
                }
                return adapter;
            }
            throw new ArgumentException("Unknown type.");
        }

        public ITemplateProcessingStrategy GetStrategy(INotificationEvent ne, object data)
        {
            AssertUtils.ArgumentNotNull(data, "data");
            Log.Information("Inside SpringDataAdapterFactory.GetStrategy");
            String key = data.GetType().Name;
            Log.Information("Type of data is '{0}'", key);
            string aKey = null;
            if (StrategyMapping != null && StrategyMapping.TryGetValue(key, out aKey))
            {

                var strategy = Locator.Get<ITemplateProcessingStrategy>(aKey);
                return strategy;
            }
            // Unlike GetDataAdapter, an unmapped type here yields null instead of an exception, so
            // callers must handle a missing strategy.
            return null;
        }
    }
}
