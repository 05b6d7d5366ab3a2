/*
 * Builds the set of connection providers once from configuration and hands out the default one.
 * The static constructor loads the connectionProviders section, or when it is missing a single
 * AppConfigConnectionProvider entry, creates each listed type, initializes it with its name and
 * parameters, and freezes the collection. Callers may later replace the whole set with one
 * provider of their own, which becomes the default.
 */
using System;
using System.Configuration;
using Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider.Configuration;

namespace Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider
{
    public static class ConnectionProviderManager
    {
        private static string defaultProviderName;
        private static ConnectionProviderCollection providers;

        static ConnectionProviderManager()
        {
            defaultProviderName = "";
            Initialize();
        }

        private static void Initialize()
        {
            var configurationSection = ConfigurationManager.GetSection("connectionProviders") as ConnectionProviderConfiguration;
            if (configurationSection == null)
            {
                configurationSection = new ConnectionProviderConfiguration();
                Type type = typeof(AppConfigConnectionProvider);
                // The type's full name plus its assembly's display name forms an
                // assembly-qualified name that Type.GetType can resolve.
                configurationSection.Providers.Add(new ProviderSettings(configurationSection.DefaultProvider, type.FullName + ", " + type.Assembly));
            }
            defaultProviderName = configurationSection.DefaultProvider;
            providers = new ConnectionProviderCollection();
            foreach (ProviderSettings providerSetting in configurationSection.Providers)
            {
                // Passing true makes an unresolvable type name throw; the type needs a
                // parameterless constructor for Activator.
                var instance = Activator.CreateInstance(Type.GetType(providerSetting.Type, true)) as ConnectionProvider;
                if (instance == null)
                {
                    throw new ConfigurationErrorsException("Unknown provider found in ConnectionProviders section.");
                }
                instance.Initialize(providerSetting.Name, providerSetting.Parameters);
                providers.Add(instance);
            }
            providers.SetReadOnly();
        }

        /// <summary>
        /// Replaces all configured providers; a provider whose Name is still empty has not been
        /// initialized, so it is initialized here under the name "def".
        /// </summary>
        public static void Initialize(ConnectionProvider provider)
        {
            if (string.IsNullOrEmpty(provider.Name))
            {
                defaultProviderName = "def";
                provider.Initialize(defaultProviderName, null);
            }
            else
            {
                defaultProviderName = provider.Name;
            }
            // The new collection is built in a local and only then assigned, so lookups never see
            // a half-filled set.
            var providers = new ConnectionProviderCollection();
            providers.Add(provider);
            ConnectionProviderManager.providers = providers;
            ConnectionProviderManager.providers.SetReadOnly();
        }

        public static ConnectionProvider GetDefaultProvider()
        {
            return GetProvider(defaultProviderName);
        }

        private static ConnectionProvider GetProvider(string providerName)
        {
            var provider = providers[providerName];
            if (provider == null)
            {
                throw new ConfigurationErrorsException("Trying to get unknown provider: " + providerName);
            }
            return provider;
        }
    }
}
