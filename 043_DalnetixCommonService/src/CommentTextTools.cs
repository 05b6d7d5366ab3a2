using System.Net;
using System.Text.RegularExpressions;
using Ganss.Xss;

namespace Dalnetix.Common.Service;

/// <summary>
/// Sanitace a odvozeni plain textu pro HTML komentare. Obsah prochazi
/// <see cref="HtmlSanitizer"/>, plain text je odvozen z ocisteneho HTML.
/// </summary>
public static partial class CommentTextTools
{
    public static string Sanitize(HtmlSanitizer sanitizer, string? html)
    {
        return sanitizer.Sanitize(html ?? string.Empty);
    }

    public static string DerivePlainText(string sanitizedHtml)
    {
        if (string.IsNullOrEmpty(sanitizedHtml))
        {
            return string.Empty;
        }

        var text = sanitizedHtml;
        // Line breaks become newlines before the tags are stripped; otherwise they would vanish.
        text = LineBreakRegex().Replace(text, Environment.NewLine);
        // The pattern also removes an unclosed trailing tag.
        text = StripTagsRegex().Replace(text, string.Empty);
        // Entities are decoded after stripping, so encoded text stays literal. For example,
        // "a<br>b &amp;lt;" gives "a", a newline, then "b &lt;".
        return WebUtility.HtmlDecode(text).Trim();
    }

    [GeneratedRegex(@"<(br|BR)\s*/?>", RegexOptions.Multiline)]
    private static partial Regex LineBreakRegex();

    [GeneratedRegex(@"<[^>]*(>|$)", RegexOptions.Multiline)]
    private static partial Regex StripTagsRegex();
}
