/*
 * Narrows the provider collection so it only accepts ConnectionProvider instances and returns them
 * already typed when looked up by name.
 */
using System.Configuration.Provider;

namespace Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider.Configuration
{
    public class ConnectionProviderCollection : ProviderCollection
    {
        public override void Add(ProviderBase provider)
        {
            if (!(provider is ConnectionProvider))
            {
                // Null also lands here, because the type test fails on null before the base
                // collection can reject it.
                throw new System.Configuration.ConfigurationErrorsException("Invalid configuration - trying to add an unsupported provider type into collection.");
            }
            base.Add(provider);
        }

        /// <summary>
        /// Unknown names give null, which ConnectionProviderManager turns into a configuration
        /// error.
        /// </summary>
        public new ConnectionProvider this[string name] => (ConnectionProvider)base[name];
    }
}
