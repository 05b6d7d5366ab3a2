/*
 * Holds the same three access-restriction settings in two shapes. One is a System.Configuration
 * section whose three child elements each need a "value" attribute. The other is a plain class
 * that WebAppInfoManager binds from the Microsoft.Extensions.Configuration section
 * "AccessRestrictions", whose name differs only in the case of its first letter.
 */
using System.Configuration;

namespace WebClient.Core.AppInfo
{
    public class AppInfoConfigSection : ConfigurationSection
    {
        public const string SectionName = "accessRestrictions";

        [ConfigurationProperty("accepted-bundleids", IsRequired = true)]
        public BundleIdElement AcceptedBundleIds
        {
            // The base indexer returns object, so each getter casts it to the element type
            // declared in its ConfigurationProperty attribute.
            get => (BundleIdElement)this["accepted-bundleids"];
            set => this["accepted-bundleids"] = value;
        }

        [ConfigurationProperty("accepted-versions", IsRequired = true)]
        public VersionElement AcceptedVersions
        {
            get => (VersionElement)this["accepted-versions"];
            set => this["accepted-versions"] = value;
        }

        [ConfigurationProperty("my-bundleid", IsRequired = true)]
        public WebAppIdElement MyBundleId
        {
            get => (WebAppIdElement)this["my-bundleid"];
            set => this["my-bundleid"] = value;
        }
    }

    public class BundleIdElement : ConfigurationElement
    {
        [ConfigurationProperty("value", IsRequired = true)]
        public string Value => this["value"] as string;
    }

    public class VersionElement : ConfigurationElement
    {
        [ConfigurationProperty("value", IsRequired = true)]
        public string Value => this["value"] as string;
    }

    public class WebAppIdElement : ConfigurationElement
    {
        [ConfigurationProperty("value", IsRequired = true)]
        public string Value => this["value"] as string;
    }

    public class AppInfoSettings
    {
        public const string SectionName = "AccessRestrictions";

        /// <summary>
        /// A comma-separated list such as "a, b", which WebAppManagerStrategy splits and trims.
        /// </summary>
        public string AcceptedBundleIds { get; set; }

        public string AcceptedVersions { get; set; }

        public string MyBundleId { get; set; }
    }
}
