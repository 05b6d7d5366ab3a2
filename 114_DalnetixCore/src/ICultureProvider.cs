/*
 * Contract exposing a read-only CultureInfo as the current culture.
 */
using System.Globalization;

namespace Dalnetix.Core;

public interface ICultureProvider
{
    CultureInfo CurrentCulture { get; }
}
