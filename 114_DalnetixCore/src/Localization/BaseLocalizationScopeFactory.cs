/*
 * Abstract scope factory; its static Factory slot is where TranslationHelper finds the current
 * localization scope.
 */
using System.Globalization;

namespace Dalnetix.Core.Localization;

public abstract class BaseLocalizationScopeFactory : ILocalizationScopeFactory
{
    public static ILocalizationScopeFactory? Factory { get; set; }

    public abstract ILocalizationScope CreateScope(bool enabled, CultureInfo culture);
    public abstract ILocalizationScope? CurrentScope { get; set; }
}
