/*
 * Returns the string with every character that Char.IsWhiteSpace accepts removed, so " a b\t"
 * becomes "ab".
 */
using System;
using System.Linq;

namespace Dalnetix.SYTEVIA.Service;

internal static class Extensions
{
    public static string RemoveWhitespace(this string input)
    {
        return new string(input
            .ToCharArray()
            .Where(c => !Char.IsWhiteSpace(c))
            .ToArray());
    }
}
