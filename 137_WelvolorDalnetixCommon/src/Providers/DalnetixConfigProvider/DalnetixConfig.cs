/*
 * Reads the corporate, country and environment settings, either from environment variables or from
 * the "dalnetix" config section, and derives a queue prefix and a host name from them.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Welvolor.Dalnetix.Common.Providers.DalnetixConfigProvider
{
    public class DalnetixConfig
    {
        private const string SectionName = "dalnetix";
        private const string CorporateKey = "corporate";
        private const string CountryKey = "country";
        private const string EnvironmentKey = "environment";

        public string Corporate { get; set; }
        public string Country { get; set; }
        public EnvironmentType Environment { get; set; }

        /// <summary>
        /// Example: Corporate "ab", Country "cd" and Live give "ab.cd.live". CentreonHost gives
        /// "AB_CD_live", because only the corporate and country part is upper-cased.
        /// </summary>
        public string RabbitQueuePrefix => $"{Corporate}.{Country}.{Environment.ToString().ToLowerInvariant()}";
        public string CentreonHost => $"{Corporate}_{Country}_".ToUpperInvariant() + Environment.ToString().ToLowerInvariant();

        public enum EnvironmentType
        {
            Test,
            Live
        }

        public static DalnetixConfig ReadConfig()
        {
            DalnetixConfig config = new DalnetixConfig();

            config.Corporate = System.Environment.GetEnvironmentVariable(CorporateKey.ToUpperInvariant());
            // The CORPORATE variable alone picks the source. When it is set, COUNTRY and
            // ENVIRONMENT come only from variables and are never mixed with section values.
            if (config.Corporate == null)
            {
                var section = ConfigurationManager.GetSection(SectionName) as NameValueCollection;
                if (section == null)
                {
                    // Without the section, Corporate and Country stay null and Environment stays
                    // Test, the enum's first value.
                    return config;
                }

                config.Corporate = section.Get(CorporateKey);
                config.Country = section.Get(CountryKey);
                // Parsing ignores case, and a missing or unknown value leaves Environment at Test.
                if (Enum.TryParse(section.Get(EnvironmentKey), true, out EnvironmentType env))
                {
                    config.Environment = env;
                }
            }
            else
            {
                config.Country = System.Environment.GetEnvironmentVariable(CountryKey.ToUpperInvariant());
                if (Enum.TryParse(System.Environment.GetEnvironmentVariable(EnvironmentKey.ToUpperInvariant()), true, out EnvironmentType env))
                {
                    config.Environment = env;
                }
            }

            return config;
        }
    }
}
