/*
 * Regex patterns for validation. Email has no anchors, so it can match part of a string. Phone
 * needs 9 or more digits, spaces, parentheses, slashes, dots or hyphens, with an optional leading
 * plus.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace WebClient.Core
{
    public static class RegExpFormats
    {
        public const string Email = @"[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?\.)+[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?";
        public const string Phone = @"^[+]?[()/0-9. -]{9,}$";
    }
}
