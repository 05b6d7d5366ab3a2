/*
 * Creates localization scopes from an enabled flag and a culture, and holds the current scope.
 */
using System.Globalization;

namespace Dalnetix.Core.Localization;

public interface ILocalizationScopeFactory
{
    ILocalizationScope CreateScope(bool enabled, CultureInfo culture);
    ILocalizationScope? CurrentScope { get; set; }
}
