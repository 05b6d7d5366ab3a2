/*
 * Resolves a resource by compiling and running an Expression<Func<string>> path and returning its
 * result. Any other path type, including plain strings, yields null.
 */
namespace Dalnetix.Resources
{
    using System;
    using System.Globalization;
    using System.Linq.Expressions;
    using Core;

    public class ExpressionProvider : IResourceProvider
    {
        #region IResourceProvider Members

        public string GetString(object path, CultureInfo culture, bool fallback = false)
        {

            var castPath = path as Expression<Func<string>>;

            // Compiles on every call and ignores both culture and fallback.
            return castPath != null ? castPath.Compile().Invoke() : null;
        }
        #endregion
    }
}
