/*
 * Asks each entry in Providers, in order, and returns the first non-null string, or an empty
 * string when none answers. The string overloads pass the fallback flag through (false by
 * default). The lambda overload never passes it, so providers use their own default.
 */
namespace Dalnetix.Resources
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq.Expressions;
    using Core;

    public class ResourceManager : IResourceManager
    {
        #region IResourceManager Members

        public IList<IResourceProvider> Providers { get; set; }

        public virtual string Localize(string path, CultureInfo locale)
        {
            return Localize(path, locale, false);
        }

        public virtual string Localize(string path, CultureInfo locale, bool fallback)
        {
            string result;

            // A null or empty path returns empty without consulting any provider.
            if (string.IsNullOrEmpty(path))
                return string.Empty;

            result = null;

            // Providers must be set before any call.
            foreach (var provider in Providers)
            {
                result = provider.GetString(path, locale, fallback);

                // Only null continues the search, so an empty string from a provider still stops
                // it.
                if (result != null)
                {
                    return result;
                }
            }

            return string.Empty;
        }

        public virtual string Localize(Expression<Func<string>> property, CultureInfo locale)
        {
            string result;

            result = null;

            foreach (var provider in Providers)
            {
                result = provider.GetString(property, locale);

                if (result != null)
                {
                    return result;
                }
            }

            return string.Empty;
        }

        #endregion
    }
}
