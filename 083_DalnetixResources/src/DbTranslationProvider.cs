/*
 * Adapts the resource manager registered as "EnumTranslationResourceManager" to the
 * translation-provider interface. It always requests fallback and returns the caller's default
 * when the result is null or empty.
 */
namespace Dalnetix.Resources
{
    using System.Globalization;
    using Core;
    using Core.Localization;

    public class DbTranslationProvider : ITranslationProvider
    {
        #region Private Members

        private readonly IResourceManager _resourceManager;

        #endregion

        public DbTranslationProvider()
        {
            // Resolved at construction, so the named registration must already exist.
            _resourceManager = Core.ServiceLocator.Locator.Get<IResourceManager>("EnumTranslationResourceManager");
        }

        public string Translate(string key, string defaultValue, CultureInfo culture)
        {
            var result = this._resourceManager.Localize(key, culture, fallback: true);
            return string.IsNullOrEmpty(result) ? defaultValue : result;
        }
    }
}
