using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.VO.Common
{
    /// <summary>
    /// Format of text.
    /// </summary>
    [Serializable]
    public class FormatVO: ICloneable
    {

        #region private variables

        bool fontBold;

        bool fontItalic;

        bool fontUnderline;

        int bgColorArgb;

        int fontColorArgb;

        int fontSize;

        byte[] icon = null;

        private string iconMimeType;

        Guid rpe_id;

        #endregion

        #region Post-40 variables

        string zoom;

        #endregion

        #region constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public FormatVO()
        {
            // The default size is 8 and the default text colour is opaque black. Background stays
            // 0 (fully transparent), because it is never set here.
            fontSize = 8;
            // Every new instance gets a fresh identifier. Clone copies it over explicitly, so a
            // copy keeps the source's identity.
            rpe_id = Guid.NewGuid();
            FontColorArgb= System.Drawing.Color.Black.ToArgb();
            // Value starts as an empty string rather than null, so readers can use it without a
            // null check.
            _value = string.Empty;
        }

        #endregion

        #region properties

        /// <summary>
        /// Get or set entity GUID
        /// </summary>
        public Guid RPE_Id { get { return rpe_id; } set { rpe_id = value; } }

        /// <summary>
        /// Get or set bold
        /// </summary>
        public bool FontBold { get { return fontBold; } set { fontBold = value; } }

        /// <summary>
        /// Get or set italic
        /// </summary>
        public bool FontItalic { get { return fontItalic; } set { fontItalic = value; } }

        /// <summary>
        /// Get or set underline
        /// </summary>
        public bool FontUnderline { get { return fontUnderline; } set { fontUnderline = value; } }

        /// <summary>
        /// Get or set background color
        /// </summary>
        public int BgColorArgb { get { return bgColorArgb; } set { bgColorArgb = value; } }

        /// <summary>
        /// Get or set color of the text
        /// </summary>
        public int FontColorArgb { get { return fontColorArgb; } set { fontColorArgb = value; } }

        /// <summary>
        /// Get or set Font size
        /// </summary>
        public int FontSize { get { return fontSize; } set { fontSize = value; } }

        /// <summary>
        /// Get or set icon
        /// </summary>
        public byte[] Icon { get { if (icon == null) { return new byte[] { }; } return icon; } set { icon = value; } }

        /// <summary>
        /// Get or set mime type for convertin bytes to image easier
        /// </summary>
        public string IconMimeType { get { if (icon == null) { return ""; } return iconMimeType; } set { iconMimeType = value; } }

        /// <summary>
        /// Browsable(false) hides Value from property grids, but it is still copied by Clone.
        /// </summary>
        private string _value;
        [Browsable(false)]
        public string Value { get { return _value; } set { _value = value; } }

        #region RPE

        /// <summary>
        /// RPE format color of the text.
        /// </summary>
        public string RPE_FontColor
        { get { return System.Drawing.Color.FromArgb(fontColorArgb).ToString(); } }

        /// <summary>
        /// RPE format background color.
        /// </summary>
        public string RPE_BackColor { get { return System.Drawing.Color.FromArgb(bgColorArgb).ToString(); } }

        #endregion

        #region Post-40 variables

        public string Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }
        #endregion

        public string NativeDashboardIconName { get; set; }

        #endregion

        /// <summary>
        /// The copy carries FontUnderline, IconMimeType and NativeDashboardIconName over as well,
        /// with the source values.
        /// </summary>
        public object Clone()
        {
            FormatVO fvo = new FormatVO()
            {
                RPE_Id = this.RPE_Id,
                FontColorArgb = this.FontColorArgb,
                FontBold = this.FontBold,
                FontItalic = this.FontItalic,
                FontUnderline = this.FontUnderline,
                NativeDashboardIconName = this.NativeDashboardIconName,
                FontSize = this.FontSize,
                Value = this.Value,
                Zoom = this.Zoom,
                BgColorArgb = this.BgColorArgb
            };
            // The icon array is copied, so changing the clone's bytes leaves the source untouched.
            // A null icon stays null instead of becoming the empty array that the Icon getter
            // returns.
            fvo.icon = this.icon?.ToArray();
            fvo.iconMimeType = this.iconMimeType;
            return fvo;
        }
    }
}
