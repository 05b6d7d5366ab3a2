/*
 * Sets up the Syncfusion Windows 11 theme for the WPF application and its windows, swaps light or
 * dark resource dictionaries on single elements, and converts GDI images into WPF image sources.
 * ApplyTheme(bool, bool) has to run first, because it stores the chosen theme and DetectDark in
 * static state that the window extension and ApplyColorTheme read later.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Serilog;
using Syncfusion.SfSkinManager;
using Syncfusion.Themes.Windows11Dark.WPF;
using Syncfusion.Themes.Windows11Light.WPF;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using Image = System.Drawing.Image;

namespace welvolor.dalnetix.Shared;

public static class WpfStyleHelper
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(WpfStyleHelper));

    /// <summary>
    /// Stays null until ApplyTheme(bool, bool) has run, and the window extension passes it to
    /// SetTheme as it is.
    /// </summary>
    private static Theme _theme;

    public static bool DetectDark { get; private set; }

    public static bool IsWindowsLightTheme()
    {
        return true;
    }

    public static void ApplyTheme(bool detectDark = true, bool useTheme = true)
    {
        DetectDark = detectDark;
        // IsWindowsLightTheme returns true, so this resolves to "Windows11Light" whatever
        // arguments are passed.
        _theme = new Theme(detectDark && !IsWindowsLightTheme() ? "Windows11Dark" : "Windows11Light");
        Brush primaryForeground = new SolidColorBrush(Color.FromRgb(248, 248, 248));
        Brush primaryBackground = new SolidColorBrush(Color.FromRgb(163, 8, 26));
        // Both settings objects get the same two brushes, so only the base theme differs.
        IThemeSetting themeSetting = _theme.ThemeName != "Windows11Light"
            ? new Windows11DarkThemeSettings
            {
                PrimaryForeground = primaryForeground,
                PrimaryBackground = primaryBackground
            }
            : new Windows11LightThemeSettings
            {
                PrimaryForeground = primaryForeground,
                PrimaryBackground = primaryBackground
            };
        // Registration happens before the useTheme check, so a window can still be themed through
        // the extension when useTheme is false.
        SfSkinManager.RegisterThemeSettings(_theme.ThemeName, themeSetting);
        if (!useTheme)
        {
            return;
        }

        // With this flag set, the window extension skips adding per-window resources, because the
        // application dictionary already holds them.
        SfSkinManager.ApplyStylesOnApplication = true;
        AddResources(System.Windows.Application.Current.Resources);
    }

    private static void AddResources(ResourceDictionary dictionary)
    {
        // Each call appends another merged dictionary, for example
        // "/dalnetix.Shared;component/Windows11Light.xaml".
        dictionary.MergedDictionaries.Add(new ResourceDictionary
        {
            Source = new Uri("/dalnetix.Shared;component/" + _theme.ThemeName + ".xaml", UriKind.RelativeOrAbsolute)
        });
    }

    public static void ApplyTheme(this ContentControl window)
    {
        SfSkinManager.SetTheme(window, _theme);
        if (!SfSkinManager.ApplyStylesOnApplication)
        {
            AddResources(window.Resources);
        }
    }

    /// <summary>
    /// Hooks a custom theme to the element with the specified theme and base URI.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="themeBaseUri">The base URI for the theme's XAML files.</param>
    /// <param name="forceLight"> Forces light mode, ignoring current OS setting </param>
    public static void ApplyColorTheme(this FrameworkElement element, string themeBaseUri, bool forceLight = false)
    {
        // With themeBaseUri "/X;component/Colors", this gives "/X;component/Colors.Light.xaml".
        string str = !forceLight && DetectDark && !IsWindowsLightTheme() ? ".Dark.xaml" : ".Light.xaml";
        ResourceDictionary newItem = new ResourceDictionary
        {
            Source = new Uri(themeBaseUri + str, UriKind.RelativeOrAbsolute)
        };
        Collection<ResourceDictionary> mergedDictionaries = element.Resources.MergedDictionaries;
        for (int index = 0; index < mergedDictionaries.Count; ++index)
        {
            // A case-insensitive prefix match on base plus "." finds an existing Light or Dark
            // entry; entries with no Source are skipped.
            if (mergedDictionaries[index].Source?.OriginalString.StartsWith(themeBaseUri + ".",
                    StringComparison.OrdinalIgnoreCase) != true)
            {
                continue;
            }

            mergedDictionaries[index] = newItem;
            return;
        }

        // It goes first so that merged dictionaries added later take precedence over its keys.
        mergedDictionaries.Insert(0, newItem);
    }

    /// <summary>
    /// Converts a <see cref="Image" /> to an <see cref="ImageSource" />.
    /// </summary>
    /// <param name="image">The image to convert.</param>
    /// <returns>The converted image, or <c>null</c> if it could not be converted.</returns>
    public static ImageSource ToImageSource(Image image)
    {
        if (image == null)
        {
            return null;
        }

        try
        {
            using var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;

            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // OnLoad reads all pixels during EndInit, so the stream can be disposed on return;
            // Freeze then makes the image usable from other threads.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.StreamSource = stream;
            bitmapImage.EndInit();
            bitmapImage.Freeze();
            return bitmapImage;
        }
        catch (Exception e)
        {
            // A failure gives the same null result as a null input, with only a log entry.
            Log.Warning(e, "Unable to convert an image");
            return null;
        }
    }

    public static void SetAcrylicBackground(bool enable)
    {
    }
}
