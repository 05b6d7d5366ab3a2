/*
 * Chooses an icon category for a media item from its manifest path. One path is matched whole and
 * case-insensitively. Otherwise the lower-cased extension selects the category. A null, empty or
 * unmatched path, or one without an extension, gives Unknown.
 */
using System;
using System.IO;

namespace welvolor.dalnetix.Client.Win.App.Media;

public static class MediaIconTypeResolver
{
    public static MediaIconType FromUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
            return MediaIconType.Unknown;

        if (url.Equals("res/index.html", StringComparison.OrdinalIgnoreCase))
            return MediaIconType.Lms;

        // GetExtension keeps the leading dot, which the cases below include; lower-casing makes
        // ".PDF" match ".pdf".
        var ext = Path.GetExtension(url).ToLowerInvariant();
        return ext switch
        {
            ".doc" or ".dot" or ".docx" or ".docm" or ".dotx" or ".dotm" or ".pages" => MediaIconType.Doc,
            ".xls" or ".xlt" or ".xlm" or ".xlsx" or ".xlsm" or ".xltx" or ".xltm" or ".xlsb" or ".xla" or ".xlam" or ".xll" or ".xlw" or ".numbers" => MediaIconType.Excel,
            ".ppt" or ".pps" or ".pptx" or ".pptm" or ".potx" or ".potm" or ".ppam" or ".ppsx" or ".ppsm" or ".sldx" or ".sldm" or ".key" => MediaIconType.PowerPoint,
            ".pdf" => MediaIconType.Pdf,
            ".jpg" or ".jpeg" or ".png" or ".bmp" or ".gif" => MediaIconType.Image,
            ".mp4" or ".mov" or ".m4v" or ".avi" or ".mkv" or ".webm" or ".wmv" => MediaIconType.Video,
            _ => MediaIconType.Unknown
        };
    }
}
