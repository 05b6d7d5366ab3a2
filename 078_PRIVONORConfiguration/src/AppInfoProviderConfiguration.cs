using System.Configuration;
using System.Xml;

namespace PRIVONOR.Configuration;

/// <summary>
/// Configuration section in app config file that contains a list of app info providers.
/// </summary>
public class AppInfoProviderConfiguration : ConfigurationSection
{
    /// <summary>
    /// The appinfo section; its providers collection is read under the "providers" element name.
    /// </summary>
    public const string SectionName = "appinfo";
    public const string ProvidersName = "providers";

    /// <summary>
    /// Collection of provider settings names.
    /// </summary>
    [ConfigurationProperty(ProvidersName)]
    public ProviderSettingsCollection Providers => (ProviderSettingsCollection)base[ProvidersName];

    /// <summary>
    /// Exposes the protected DeserializeSection so the section can be loaded from an XmlReader
    /// outside the configuration system.
    /// </summary>
    public virtual void Deserialize(XmlReader reader) => DeserializeSection(reader);
}
