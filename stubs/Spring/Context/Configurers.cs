// Stand-in for Spring.Context.Support.ResourceSetMessageSource, Spring.Globalization.Localizers.ResourceSetLocalizer,
// Spring.Objects.Factory.Config.PropertyPlaceholderConfigurer and CustomConverterConfigurer (Spring.Core): message
// texts from .resx resource sets, ${name} placeholders in configured values, and type converters for configured text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using Spring.Core.TypeResolution;
using Spring.Objects.Factory.Support;

namespace Spring.Context.Support
{
    /// <summary>Looks message codes up in resource sets given as ResourceManager objects or "base name, assembly" strings.</summary>
    public class ResourceSetMessageSource : IMessageSource
    {
        private List<ResourceManager> _managers;

        public IList ResourceManagers { get; set; } = new ArrayList();

        public bool UseCodeAsDefaultMessage { get; set; }

        public string GetMessage(string name, CultureInfo culture, params object[] arguments)
        {
            _managers ??= ResourceManagers.Cast<object>().Select(ToManager).ToList();
            var text = _managers.Select(m => m.GetString(name, culture ?? CultureInfo.CurrentUICulture)).FirstOrDefault(t => t != null);
            if (text == null)
            {
                // A code with no text, when UseCodeAsDefaultMessage is off, throws
                // KeyNotFoundException in this stub, where Spring.NET's message sources throw
                // their NoSuchMessageException.
                if (!UseCodeAsDefaultMessage)
                    throw new KeyNotFoundException($"No message found under code '{name}' for culture '{culture}'.");
                text = name;
            }
            return arguments is { Length: > 0 } ? string.Format(culture ?? CultureInfo.CurrentCulture, text, arguments) : text;
        }

        private static ResourceManager ToManager(object entry)
        {
            if (entry is ResourceManager manager) return manager;
            var parts = ((string)entry).Split(',');
            return new ResourceManager(parts[0].Trim(), Assembly.Load(parts[1].Trim()));
        }
    }
}

namespace Spring.Globalization.Localizers
{
    /// <summary>Registered under "localizer"; nothing in the program asks it to localize, so it holds no behaviour.</summary>
    public class ResourceSetLocalizer
    {
    }
}

namespace Spring.Objects.Factory.Config
{
    /// <summary>Replaces ${name} in configured text values with values from Properties and the named config sections.</summary>
    public class PropertyPlaceholderConfigurer : IObjectFactoryPostProcessor
    {
        private static readonly Regex Placeholder = new(@"\$\{([^}]+)\}");

        public int Order { get; set; }

        public string[] ConfigSections { get; set; }

        public NameValueCollection Properties { get; set; }

        void IObjectFactoryPostProcessor.PostProcessObjectFactory(DefaultListableObjectFactory factory)
        {
            var values = new NameValueCollection();
            foreach (var section in ConfigSections ?? Array.Empty<string>())
                if (System.Configuration.ConfigurationManager.GetSection(section) is NameValueCollection fromConfig)
                    values.Add(fromConfig);
            if (Properties != null) values.Add(Properties);
            foreach (var def in factory.Definitions)
            {
                for (var i = 0; i < def.Properties.Count; i++)
                    def.Properties[i] = new KeyValuePair<string, object>(def.Properties[i].Key, Replace(def.Properties[i].Value, values));
                foreach (var key in def.IndexedArguments.Keys.ToList())
                    def.IndexedArguments[key] = Replace(def.IndexedArguments[key], values);
            }
        }

        private static object Replace(object value, NameValueCollection values)
        {
            // A placeholder whose name has no value stays in the text as written in this stub,
            // while Spring.NET's PropertyPlaceholderConfigurer by default throws for an
            // unresolvable placeholder.
            string Sub(string s) => Placeholder.Replace(s, m => values[m.Groups[1].Value] ?? m.Value);
            return value switch
            {
                string s => Sub(s),
                TypedString t => new TypedString(Sub(t.Value)),
                _ => value,
            };
        }
    }

    /// <summary>Registers type converters (by type name) used when configured text is turned into values.</summary>
    public class CustomConverterConfigurer : IObjectFactoryPostProcessor
    {
        public IDictionary<string, TypeConverter> CustomConverters { get; set; }

        void IObjectFactoryPostProcessor.PostProcessObjectFactory(DefaultListableObjectFactory factory)
        {
            foreach (var (typeName, converter) in CustomConverters ?? new Dictionary<string, TypeConverter>())
                factory.Converters[TypeRegistry.ResolveType(typeName) ?? throw new TypeLoadException($"Type '{typeName}' could not be loaded.")] = converter;
        }
    }
}
