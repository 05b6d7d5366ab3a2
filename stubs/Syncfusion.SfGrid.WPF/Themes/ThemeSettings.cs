// Stand-in for the Syncfusion Windows 11 themes (Syncfusion.Themes.Windows11Light.WPF,
// Syncfusion.Themes.Windows11Dark.WPF): the theme settings the client registers with the skin manager.
using System.Windows.Media;
using Syncfusion.SfSkinManager;

namespace Syncfusion.Themes.Windows11Light.WPF
{
    public class Windows11LightThemeSettings : IThemeSetting
    {
        public Brush PrimaryBackground { get; set; }

        public Brush PrimaryForeground { get; set; }
    }
}

namespace Syncfusion.Themes.Windows11Dark.WPF
{
    public class Windows11DarkThemeSettings : IThemeSetting
    {
        public Brush PrimaryBackground { get; set; }

        public Brush PrimaryForeground { get; set; }
    }
}
