/*
 * Contract returning a string for an object path and culture, with an optional fallback flag.
 */
using System.Globalization;

namespace Dalnetix.Core;

public interface IResourceProvider
{
    string GetString(object path, CultureInfo culture, bool fallback = false);
}
