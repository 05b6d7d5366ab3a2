// Stand-in for Syncfusion.SfSkinManager (Syncfusion.SfSkinManager.WPF): keeps the theme set on an element,
// the theme settings registered under a theme name and whether styles go to the whole application.
using System.Collections.Generic;
using System.Windows;

namespace Syncfusion.SfSkinManager;

/// <summary>A theme, named like "Windows11Light".</summary>
public class Theme
{
    public Theme()
    {
    }

    public Theme(string themeName)
    {
        ThemeName = themeName;
    }

    public string ThemeName { get; set; }

    public override string ToString() => ThemeName;
}

/// <summary>Settings (brushes, fonts) a theme is customized with.</summary>
public interface IThemeSetting
{
}

public static class SfSkinManager
{
    private static readonly Dictionary<string, IThemeSetting> Settings = new();

    public static readonly DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached("Theme", typeof(Theme), typeof(SfSkinManager),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

    /// <summary>Whether themed styles are applied to the application rather than window by window.</summary>
    public static bool ApplyStylesOnApplication { get; set; }

    /// <summary>Sets the theme of an element; its descendants inherit it.</summary>
    public static void SetTheme(DependencyObject obj, Theme theme)
    {
        obj.SetValue(ThemeProperty, theme);
    }

    public static Theme GetTheme(DependencyObject obj)
    {
        return (Theme)obj.GetValue(ThemeProperty);
    }

    /// <summary>Keeps the settings of a theme name; a later registration replaces them.</summary>
    public static void RegisterThemeSettings(string themeName, IThemeSetting themeSetting)
    {
        Settings[themeName] = themeSetting;
    }
}
