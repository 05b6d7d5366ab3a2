/*
 * Builds a filter chain from a named configuration section. Each entry's type is resolved by name
 * and instantiated, then given its settings and name. It is then initialised with its raw
 * filterconfig XML and appended in configuration order. A second helper reads the section's
 * display caption.
 */
using System;
using System.Configuration;

namespace Welvolor.FilterChain
{
    public static class FilterChainFactory
    {
        public static FilterChain<T> CreateFromConfiguration<T>(string sectionName)
        {
            var result = new FilterChain<T>();

            var cfgSection = (FilterChainConfigurationSection)ConfigurationManager.GetSection(sectionName);
            foreach (FilterChainHandlerConfigurationElement item in cfgSection.Processors)
            {
                // Throws TypeAccessException when the type name cannot be resolved or the created
                // object is not an IFilter<T> for this T.
                if (Activator.CreateInstance(
                    Type.GetType(item.HandlerType) 
                    ?? throw new TypeAccessException($"Unable to get type {item.HandlerType}")) 
                    is not IFilter<T> filter)
                    throw new TypeAccessException($"Unable to create type {item.HandlerType}");

                filter.Settings = item.Settings;
                filter.Name = item.HandlerName;

                // Name and Settings are assigned first so Init can already use them.
                filter.Init(item.FilterConfig);

                result.Add(filter);
            }

            return result;
        }

        public static string GetFilterChainCaption(string sectionName)
        {
            var cfgSection = (FilterChainConfigurationSection)ConfigurationManager.GetSection(sectionName);
            // A missing or empty caption falls back to the section's own name.
            if (!string.IsNullOrEmpty(cfgSection.Caption))
                return cfgSection.Caption;
            else
                return cfgSection.SectionInformation.Name;
        }
    }
}
