// Stand-in for Syncfusion.Drawing.ColorTranslator (Syncfusion's portable colour conversions).
namespace Syncfusion.Drawing
{
    public static class ColorTranslator
    {
        /// <summary>A Win32 COLORREF, 0x00BBGGRR: red in the low byte.</summary>
        public static Color FromWin32(int win32Color) =>
            Color.FromArgb(255, win32Color & 0xFF, (win32Color >> 8) & 0xFF, (win32Color >> 16) & 0xFF);

        /// <summary>"#RRGGBB", "#RGB" or a colour name, as HTML writes them.</summary>
        public static Color FromHtml(string htmlColor) => System.Drawing.ColorTranslator.FromHtml(htmlColor);
    }
}
