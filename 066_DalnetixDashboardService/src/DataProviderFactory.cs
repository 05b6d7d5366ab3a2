/*
 * Builds dashboard data providers from the XML stored on a StandardReport: each "data-item"
 * element supplies SQL and a handler reference, and the handler is resolved either as a .NET type
 * name or as an object in a Spring context. That context is built lazily, once, from the module
 * settings' provider configuration (layered over the injected application context), or is the
 * injected context itself when no configuration is stored. Several data items produce one
 * CompositeDataProvider keyed by item name, while a single item produces its provider directly.
 * ApplicationContext must be assigned before the first resolution, because the resolved context is
 * cached afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Dashboard.Service.Contract;
using Dalnetix.Dashboard.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Spring.Context;
using Dalnetix.Dashboard.Service.Providers;
using Spring.Util;
using System.Xml.Linq;
using Dalnetix.Common.Domain;
using Spring.Core.IO;
using Spring.Context.Support;

namespace Dalnetix.Dashboard.Service
{
    public class DataProviderFactory : IDataProviderFactory, IApplicationContextAware
    {
        #region member variables
        /** config context **/
        private IApplicationContext _context;
        private readonly IDashboardDataService _dashboardDataService;
        #endregion

        #region Properties
        /// <summary>
        /// Set from outside through IApplicationContextAware; it is the fallback context and the
        /// parent of any context built from stored configuration.
        /// </summary>
        public IApplicationContext ApplicationContext { get; set; }
        /// <summary>
        /// Double-checked lazy initialisation: the unlocked check skips the lock once the context
        /// exists, and the second check inside the lock stops two threads from each building an
        /// XmlApplicationContext.
        /// </summary>
        private IApplicationContext Context
        {
            get
            {
                if (_context != null) return _context;
                lock (m_lock)
                {
                    if (_context == null)
                    {
                        // Settings are read only once, so later changes to the stored provider
                        // configuration are not picked up by this instance.
                        DashboardSettingsDto settings = _dashboardDataService.GetModuleSettings();
                        if (settings.ProviderConfiguration == null)
                            _context = ApplicationContext;
                        else
                        {
                            // The configuration XML string is loaded as a Spring resource, and the
                            // parent context lets its object definitions refer to objects defined
                            // in the main application context.
                            IResource resource = new StringResource(settings.ProviderConfiguration, Encoding.UTF8);
                            XmlApplicationContextArgs args = new XmlApplicationContextArgs
                            {
                                CaseSensitive = true,
                                ConfigurationResources = new[] { resource },
                                Name = "dashboardconfiguration",
                                Refresh = true,
                                ParentContext = ApplicationContext
                            };
                            _context = new XmlApplicationContext(args);

                        }

                    }
                    return _context;
                }
            }
        }
        #endregion

        #region Constructors
        public DataProviderFactory(IDashboardDataService dashboardDataService)
        {
            _dashboardDataService = dashboardDataService;
        }


        #endregion

        #region IDataProviderFactory Members
        public IDataProvider CreateProvider(Object obj)
        {
            // Reads every "data-item" under the report's "data" element.
            List<XElement> items = ((obj as StandardReport)
                .Data.Element("data")!.Elements("data-item")).ToList();
            AssertUtils.ArgumentNotNull(items, "item");
            List<string> param = new List<string>();

            // With two items named "sales" and "stock", the result is a composite holding two
            // entries under those names; items whose handler cannot be resolved are left out.
            if (items.Count > 1)
            {
                CompositeDataProvider res = new CompositeDataProvider();
                foreach (XElement item in items)
                {
                    // The name becomes the composite's key, so two items sharing a name make the
                    // Add below throw.
                    string resName = (string)item.Attribute("name")!;
                    param = new List<string>();
                    param.Add(GetSql(item));
                    // A fresh array per item carries only that item's SQL as the single
                    // constructor or Sql argument.
                    IDataProvider p1 = GetProviderInstance(item, param.ToArray());
                    if (p1 != null)
                        res.Providers.Add(new KeyValuePair<string, object>(resName, p1));
                }
                return res;
            }
            else
            {
                param.Add(GetSql(items[0]));
                return GetProviderInstance(items[0], param.ToArray());
            }
        }
        #endregion

        #region Util Methods
        /**
         * Gets an instance of result handler based on the configuration
         * */
        private IDataProvider GetProviderInstance(XElement i, string[] param)
        {
            // Missing result, handler or ref elements make the item yield no provider rather than
            // an error.
            XAttribute? attribute = i.Element("result")?.Element("handler")?.Attribute("ref");
            if (attribute == null)
                return null;

            string resultHandler = (string)attribute;
            // A ref that resolves as a type name is constructed with the parameter array as
            // constructor arguments, so such types need a constructor taking the SQL string.
            Type type = Type.GetType(resultHandler);
            IDataProvider provider;
            if (type != null)
                provider = (IDataProvider)Activator.CreateInstance(type, param);
            else
            {
                try
                {
                    // Otherwise the ref is treated as an object name in the Spring context, and an
                    // unknown name yields null.
                    provider = Context.GetObject(resultHandler) as IDataProvider;
                }
                catch (Spring.Objects.Factory.NoSuchObjectDefinitionException)
                {

                    return null;
                }
            }
            // The SQL is assigned even to instances built from the constructor path, so both paths
            // end with Sql set.
            provider.Sql = param[0];
            return provider;
        }


        /**
        * Gets the sql of the data item
        * */
        private static string GetSql(XElement i)
        {
            string sql = i.Element("sql")!.Value;
            return sql;
        }
        #endregion

        #region Static
        /// <summary>
        /// Static, so one lock is shared by every factory instance.
        /// </summary>
        static readonly object m_lock = new object();
        #endregion


    }
}
