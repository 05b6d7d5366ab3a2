/*
 * Contract localizing text for a culture, addressed by path or string-property expression,
 * optionally with a fallback flag.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using Dalnetix.Core.Localization;

namespace Dalnetix.Core;

public interface IResourceManager
{
    string Localize(string path, CultureInfo locale);
    string Localize(Expression<Func<string>> property, CultureInfo locale);
    string Localize(string path, CultureInfo locale, bool fallback);   
}
