/*
 * Contract translating a key for a culture, given a default text.
 */
using System.Globalization;

namespace Dalnetix.Core.Localization;

public interface ITranslationProvider
{
    string Translate(string key, string defaultValue, CultureInfo culture);
}
