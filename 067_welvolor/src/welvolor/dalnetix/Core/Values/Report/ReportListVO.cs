/*
 * Serializable value object for a named report list whose display formatting sits in a nested
 * FormatInfo: bold, italic and underline flags, fore and back colors, and an icon as raw bytes.
 * Each color can be read and set either as a Color or as an Int32 ARGB value. Format is skipped by
 * XML serialization, while the plain string XmlFormat is not.
 */
using System;

using System.Drawing;
using System.Xml.Serialization;
using TelsaVio.Core.Values;


namespace welvolor.dalnetix.Core.Values.Report
{
    [Serializable]
    public class ReportListVO : BaseVO
    {
        [Serializable]
        public class FormatInfo
        {
            private Color _foreColor = Color.Empty;
            private Color _bgColor = Color.Empty;
            public bool Underline { get; set; }
            public bool Italic { get; set; }
            public bool Bold { get; set; }
            public Color ForeColor { get { return _foreColor; } set { _foreColor = value; } }
            public int ForeColorArgb { get { return _foreColor.ToArgb(); }
                set { _foreColor = Color.FromArgb(value); 
                    // Color.Empty.ToArgb() is 0, so setting 0 turns back into Empty rather than
                    // transparent black, and an unset color stays unset across the ARGB round
                    // trip; BackColorArgb does the same.
                    if(_foreColor.A == 0 && _foreColor.G == 0 && _foreColor.B == 0 && _foreColor.R == 0) _foreColor = Color.Empty; } }
            public Color BackColor { get { return _bgColor; } set { _bgColor = value; } }
            public int BackColorArgb { get { return _bgColor.ToArgb();}
                set { _bgColor = Color.FromArgb(value);
                    if (_bgColor.A == 0 && _bgColor.G == 0 && _bgColor.B == 0 && _bgColor.R == 0) _bgColor = Color.Empty; } }

            public byte[] Icon { get; set; }

        }
        private FormatInfo _format = new FormatInfo();

        #region Constructors
        public ReportListVO()
        { }
        public ReportListVO(Guid pId) : base(pId)
        { }
#endregion Constructors

        #region Properties
        public String Name { get; set; }

        [XmlIgnore]
        public FormatInfo Format { get { return _format; }
		set
		{
			// UpdateDirty receives the old and the new instance before the field is replaced.
			UpdateDirty(_format, value);
			_format = value;
		}
		}
		public String XmlFormat { get; set; }
        #endregion Properties
    }
}
