using PRIVONOR.Configuration;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.DataProtection.KeyManagement;
using Microsoft.Extensions.DependencyInjection;

namespace Dalnetix.AspNetCore.DataProtection
{
    public static class DataProtectionExtensions
    {
        public const string KeyConfigPath = "DataProtection:Key";

        /// <summary>
        /// Registers Data Protection: key ring persisted to
        /// T0055_MODULESETTING under DATAPROTECTION_{AppName}, encrypted with the XML AES-GCM codec.
        /// Non-development environments require <c>DataProtection:Key</c> (64-char hex). Throws when the app name is not set.
        /// </summary>
        public static IDataProtectionBuilder AddDalnetixDataProtection(this IServiceCollection services)
        {
            // The app name keys both the settings row and the key derivation, so renaming an app
            // leaves its old ring behind.
            var appName = AppConfiguration.AppName;
            if (string.IsNullOrWhiteSpace(appName))
            {
                throw new System.InvalidOperationException(
                    "AppConfiguration.AppName is not set; it names the Data Protection key ring.");
            }

            // Lowercased so casing differences in configuration still map to the same ring and
            // derived key.
            appName = appName.ToLowerInvariant();

            // Shared, machine-name-independent key ring: every worker of an app reads and
            // writes the same record, and the ring never persists unencrypted outside development.
            // The AES-GCM XML encryptor is wired below; the decryptor is resolved from the service provider.
            var builder = services.AddDataProtection()
                .SetApplicationName($"dalnetix-{appName}")
                .AddKeyManagementOptions(options =>
                {
                    // Every worker shares this one row, so keys issued by one worker can be read
                    // by the others.
                    options.XmlRepository = new ModuleSettingXmlRepository(
                        AppConfiguration.GetConnectionString("Default"),
                        $"DATAPROTECTION_{appName.ToUpperInvariant()}");
                });
            
            var keyConfigValue = AppConfiguration.Configuration[KeyConfigPath];
            if (string.IsNullOrWhiteSpace(keyConfigValue))
            {
                // Outside development a missing key stops startup.
                if (!AppConfiguration.IsDevelopment)
                {
                    throw new System.InvalidOperationException(
                        $"{KeyConfigPath} is not configured; refusing to store the Data Protection key ring unencrypted.");
                }

                // dev only
                return builder;
            }
            var secret = DataProtectionSecret.FromHex(keyConfigValue, appName);
            // Registered so AesGcmXmlDecryptor can take the same key from the service provider.
            services.AddSingleton(secret);
            builder.AddKeyManagementOptions(options =>
            {
                options.XmlEncryptor = new AesGcmXmlEncryptor(secret.Key);
            });

            return builder;
        }
    }
}
