/*
 * Static entry point that localizes a string key or property lambda in CultureProvider's current
 * culture. It goes through a ResourceManager fetched lazily from the service locator.
 */
using System.Threading;

namespace Dalnetix.Resources
{
    using System;
    using System.Linq.Expressions;
    using Core;
    using static Core.CultureHelper;

    public class Resource
    {
        #region Properties

        private static ResourceManager _rm;

        public static ResourceManager Manager
        {
            get
            {
                // Concurrent first calls may each query the locator, but only one instance is
                // stored. A null result from the locator makes EnsureInitialized throw.
                return LazyInitializer.EnsureInitialized(ref _rm, () => Core.ServiceLocator.Locator.Get<ResourceManager>());
            }
        }

        #endregion

        public static string Localize(Expression<Func<string>> path)
        {
            return Manager.Localize(path, CultureProvider.CurrentCulture);
        }

        public static string Localize(string path)
        {
            return Manager.Localize(path, CultureProvider.CurrentCulture);
        }
    }
}
