/*
 * Looks up translated strings in the enumeration table of TranslationDto rows. The key comes from
 * a lambda's property name or the path's text, with the optional Prefix added, and is matched
 * against the culture's two-letter language. When fallback is requested and nothing matches, the
 * lookup is retried with the fixed fallback language.
 */
namespace Dalnetix.Resources
{
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using Core;
    using EnumerationTables;
    using ET;

    public class DBResourceProvider : IResourceProvider
    {
        #region Properties

        public string Prefix { get; set; }

        #endregion

        #region Private Members

        /// <summary>
        /// Joins Prefix and name with a dot: Prefix "Orders" and name "Title" give "Orders.Title".
        /// A null or empty Prefix leaves the name unchanged.
        /// </summary>
        private string BuildKey(string name)
        {
            return !string.IsNullOrEmpty(this.Prefix) ? this.Prefix + "." + name : name;
        }

        private const string FallbackLanguage = "en";

        #endregion

        #region IResourceProvider Members

        public string GetString(object path, CultureInfo culture, bool fallback = false)
        {
            var pathPropEx = path as LambdaExpression;
            // Any non-lambda path uses ToString, so a null path throws here.
            var key = pathPropEx != null ? ExpressionHelper.PropertyNameFromLambdaExpr(pathPropEx) : path.ToString();

            key = this.BuildKey(key);

            // Key matching ignores case, but the language comparison is ordinal and
            // case-sensitive.
            var result =
                AbstractEnumerationTable<Translations, TranslationDto>.ET.FirstOrDefault(
                    x => x.Key.Equals(key, System.StringComparison.InvariantCultureIgnoreCase) 
                        && x.Language.Equals(culture.TwoLetterISOLanguageName));

            if (result == null && fallback)
            {
                //Fall back to one language
                result = AbstractEnumerationTable<Translations, TranslationDto>.ET.FirstOrDefault(
                    x => x.Key.Equals(key, System.StringComparison.InvariantCultureIgnoreCase) 
                        && x.Language.Equals(FallbackLanguage));
            }

            // Null means "not found", which lets ResourceManager try the next provider.
            return result == null ? null : result.Value;
        }

        #endregion
    }
}
