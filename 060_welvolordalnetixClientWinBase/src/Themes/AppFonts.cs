/*
 * Creates, in its static constructor, one shared font family that tries packed Inter fonts first,
 * then Segoe UI Variable Text, then Segoe UI.
 */
using System.IO.Packaging;
using System.Windows.Media;

namespace welvolor.dalnetix.Client.Win.Base.Themes;

public static class AppFonts
{
    static AppFonts()
    {
        // Touching this field makes sure the pack URI scheme is registered before the Uri below is
        // parsed.
        _ = PackUriHelper.UriSchemePack; //"pack"
        Text = new FontFamily(
            new Uri("pack://application:,,,/dalnetix.Client.Win.Wpf;component/Themes/Fonts/"),
            "./#Inter, Segoe UI Variable Text, Segoe UI");
    }

    public static FontFamily Text { get; }
}
