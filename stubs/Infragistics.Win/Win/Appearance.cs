// Stand-in for Infragistics.Win.Appearance / AppearanceBase (Infragistics Windows Forms): holds the
// look values (colours, image, alignment, font...) a screen sets, without painting them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public abstract class AppearanceBase
    {
        private FontData _fontData;

        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Alpha BackColorAlpha { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public Color ForeColorDisabled { get; set; }
        public FontData FontData => _fontData ??= new FontData();
        public object Image { get; set; }
        public Image ImageBackground { get; set; }
        public ImageBackgroundStyle ImageBackgroundStyle { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public Alpha ThemedElementAlpha { get; set; }

        public string TextHAlignAsString
        {
            get => TextHAlign.ToString();
            set => TextHAlign = Enum.Parse<HAlign>(value, true);
        }

        public string TextVAlignAsString
        {
            get => TextVAlign.ToString();
            set => TextVAlign = Enum.Parse<VAlign>(value, true);
        }
    }

    public class Appearance : AppearanceBase
    {
        public Appearance() { }
        public Appearance(string key) { Key = key; }
        public string Key { get; set; }
    }

    /// <summary>The font settings of an appearance; unset values stay Default.</summary>
    public class FontData
    {
        public string Name { get; set; }
        public float SizeInPoints { get; set; }
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }
        public DefaultableBoolean Underline { get; set; }

        public string BoldAsString
        {
            get => Bold.ToString();
            set => Bold = Enum.Parse<DefaultableBoolean>(value, true);
        }
    }

    /// <summary>The resolved look of an element while it is drawn.</summary>
    public struct AppearanceData
    {
        /// <summary>
        /// This stub keeps only the border colour, unlike Infragistics, whose AppearanceData
        /// carries the whole resolved look of the element.
        /// </summary>
        public Color BorderColor { get; set; }
    }
}
