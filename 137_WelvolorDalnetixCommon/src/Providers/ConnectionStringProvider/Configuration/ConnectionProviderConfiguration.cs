/*
 * Maps the connectionProviders configuration section, holding which provider name is the default
 * and the list of provider entries that ConnectionProviderManager instantiates.
 */
using System.Configuration;

namespace Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider.Configuration
{
    public class ConnectionProviderConfiguration : ConfigurationSection
    {
        public const string SectionName = "connectionProviders";
        private const string defaultProviderKey = "defaultProvider";
        private const string providersKey = "providers";

        /// <summary>
        /// When the attribute is absent the default name matches the AppConfigConnectionProvider
        /// entry the manager adds on its own; the validator rejects an empty name.
        /// </summary>
        [ConfigurationProperty(defaultProviderKey, DefaultValue = "AppConfigConnectionProvider")]
        [StringValidator(MinLength = 1)]
        public string DefaultProvider
        {
            get => (string)base[defaultProviderKey];
            set => base[defaultProviderKey] = value;
        }

        [ConfigurationProperty(providersKey)]
        public ProviderSettingsCollection Providers
        {
            // Holds the standard add/remove/clear entries, each giving a provider name, a type
            // name and extra parameters.
            get => (ProviderSettingsCollection)base[providersKey];
        }
    }
}
