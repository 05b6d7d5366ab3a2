/*
 * Defines an abstract provider that reports application details as strings, a collection that
 * accepts only such providers, a static manager that builds them, and a basic implementation. The
 * static constructor loads providers from the "appinfo" configuration section and swallows any
 * failure, so the collection can stay empty until Initialize is called again. Both Initialize
 * overloads replace the collection, then create each configured type with its parameterless
 * constructor, initialize it with its name and parameters, and add it. Only the configuration-file
 * overload then makes the collection read-only.
 */
using System.Configuration;
using System.Configuration.Provider;
using System.IO;
using System.Reflection;
using System.Xml;

namespace PRIVONOR.Configuration.ApplicationInfo
{
    public abstract class AppInfoProvider : ProviderBase
    {
        public abstract string GetVersion();
        public abstract string GetApplicationName();
        public abstract string GetApplicationType();
        public abstract string GetTerritory();
        public abstract string GetCurrentUserId();
        public abstract string GetDLLs();
    }

    public class AppInfoProviderCollection : ProviderCollection
    {
        /// <summary>
        /// Rejects anything not derived from AppInfoProvider before the base collection stores it
        /// by name, which refuses a second provider with the same name.
        /// </summary>
        public override void Add(ProviderBase provider)
        {
            if (provider as AppInfoProvider == null)
            {
                throw new ConfigurationErrorsException("Trying to add an unsupported provider.");
            }
            base.Add(provider);
        }
        /// <summary>
        /// An unknown name yields null from the base lookup, and the cast passes that null through.
        /// </summary>
        public new AppInfoProvider this[string name] => (AppInfoProvider)base[name]!;
    }

    public static class AppInfoProviderManager
    {
        private static AppInfoProviderCollection _providers;
        static AppInfoProviderManager()
        {
            _providers = new AppInfoProviderCollection();

            // Ignoring any error, so app performance won't be affected with app info related issue
            try { Initialize(); } catch { }
        }

        public static AppInfoProvider GetProvider(string providerName)
        {
            if (_providers[providerName] is null)
            {
                throw new ConfigurationErrorsException("Trying to get unknown provider: " + providerName);
            }
            return _providers[providerName];
        }

        /// <summary>
        /// Takes whatever the collection's enumerator yields first and throws a configuration error
        /// if that is not a provider.
        /// </summary>
        public static AppInfoProvider GetProvider()
        {
            var en = _providers.GetEnumerator(); en.MoveNext();
            var first = en.Current as AppInfoProvider;
            if (first is null)
            {
                throw new ConfigurationErrorsException("No provider");
            }
            return first;
        }

        public static void Initialize()
        {
            AppInfoProviderConfiguration? config = ConfigurationManager.GetSection("appinfo") as AppInfoProviderConfiguration;
            if (config is null)
            {
                throw new ConfigurationErrorsException("Configuration section AppInfoProvider not found.");
            }
            // Replaced only after the section is found, so a missing section leaves the previous
            // collection in place.
            _providers = new AppInfoProviderCollection();

            InstantiateProviders(config);

            // From here on, any further Add on the collection throws.
            _providers.SetReadOnly();
        }

        private static void InstantiateProviders(AppInfoProviderConfiguration config)
        {
            foreach (ProviderSettings providerSettings in config.Providers!)
            {
                // An unresolvable type name throws here, while a type that cannot be constructed
                // gives null from CreateObject and fails the check below.
                var obj = CreateObject(Type.GetType(providerSettings.Type, true)!);
                if (obj is not AppInfoProvider provider)
                {
                    throw new ConfigurationErrorsException("Unknown provider found in AppInfoProviders section.");
                }
                provider.Initialize(providerSettings.Name!, providerSettings.Parameters!);
                _providers.Add(provider);
            }
        }

        public static void Initialize(string config)
        {
            // Replaced before parsing, so malformed XML leaves an empty or partly filled
            // collection, and that collection stays writable.
            _providers = new AppInfoProviderCollection();

            using var stringReader = new StringReader(config);
            using var reader = XmlReader.Create(stringReader);
            InstantiateProviders(Get(reader));
        }

        private static AppInfoProviderConfiguration Get(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }
            var configuration = new AppInfoProviderConfiguration();
            configuration.Deserialize(reader);
            return configuration;
        }

        private static object? CreateObject(Type type)
        {
            try { return Activator.CreateInstance(type); }
            catch { return null; }
        }
    }

    public class BasicAppInfoProvider : AppInfoProvider
    {
        public override string GetVersion()
        {
            var result = "?.?.?.?";
            try
            {
                // Reports the version of the assembly containing this class, not of the entry
                // application, and falls back to the placeholder.
                result = Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? result;
            }
            catch { }
            return result;
        }

        public override string GetApplicationName() => "?";
        public override string GetApplicationType() => "?";
        public override string GetTerritory() => "?";
        public override string GetCurrentUserId() => Guid.Empty.ToString();

        public override string GetDLLs()
        {
            var result = "";
            try
            {
                string? path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (string.IsNullOrEmpty(path))
                {
                    return string.Empty;
                }
                var files = Directory.GetFiles(path);
                foreach (var item in files)
                {
                    // The match is ordinal and case-sensitive, so a file ending in ".DLL" is
                    // skipped.
                    if (Path.GetExtension(item).Equals(".dll"))
                    {
                        string? name = Path.GetFileNameWithoutExtension(item);
                        string? version = "?.?.?.?";
                        try
                        {
                            // Loading the file brings it into the process; if it is not a loadable
                            // assembly, the file name and placeholder version are kept.
                            var assembly = Assembly.LoadFrom(item);
                            name = assembly.GetName().Name ?? name;
                            version = assembly.GetName().Version?.ToString() ?? version;
                        }
                        catch { }
                        result += name + " : " + version + "\r\n";
                    }
                }
            }
            catch { }
            // An error in the outer scan returns only the lines gathered so far.
            return result;
        }
    }
}
