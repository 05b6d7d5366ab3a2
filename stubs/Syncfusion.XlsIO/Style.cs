// Stand-in for Syncfusion.XlsIO.IStyle, IFont, IBorders, IBorder and IInterior (Syncfusion Essential XlsIO):
// each reads the ClosedXML style of the first cell of the block it was taken from and writes that of every cell.
using System;
using ClosedXML.Excel;
using Syncfusion.Drawing;

namespace Syncfusion.XlsIO
{
    public interface IStyle
    {
        IFont Font { get; }

        IBorders Borders { get; }

        IInterior Interior { get; }

        /// <summary>The fill colour.</summary>
        Color Color { get; set; }

        ExcelHAlign HorizontalAlignment { get; set; }

        bool WrapText { get; set; }

        string NumberFormat { get; set; }
    }

    public interface IFont
    {
        bool Bold { get; set; }

        bool Italic { get; set; }

        double Size { get; set; }

        ExcelKnownColors Color { get; set; }
    }

    public interface IBorders
    {
        IBorder this[ExcelBordersIndex index] { get; }

        /// <summary>Sets the four edges.</summary>
        ExcelLineStyle LineStyle { get; set; }
    }

    public interface IBorder
    {
        ExcelLineStyle LineStyle { get; set; }

        /// <summary>For DiagonalUp and DiagonalDown: whether that diagonal is drawn.</summary>
        bool ShowDiagonalLine { get; set; }
    }

    public interface IInterior
    {
        Color Color { get; set; }

        ExcelKnownColors ColorIndex { get; set; }
    }

    internal sealed class Style : IStyle, IFont, IBorders, IInterior
    {
        private static readonly System.Collections.Generic.Dictionary<int, string> BuiltInFormats = new()
        {
            [1] = "0", [2] = "0.00", [3] = "#,##0", [4] = "#,##0.00", [9] = "0%", [10] = "0.00%",
            [14] = "m/d/yyyy", [20] = "h:mm", [21] = "h:mm:ss", [22] = "m/d/yyyy h:mm", [49] = "@"
        };

        private readonly IXLStyle _read;
        private readonly IXLStyle _style;

        internal Style(IXLStyle read, IXLStyle write)
        {
            _read = read;
            _style = write;
        }

        public IFont Font => this;

        public IBorders Borders => this;

        public IInterior Interior => this;

        Color IStyle.Color
        {
            get => FillColor;
            set => FillColor = value;
        }

        /// <summary>
        /// Only centred and general alignment carry over: left, right and the other ExcelHAlign
        /// values are written as general here, and a left or right aligned cell reads as general,
        /// unlike Syncfusion, which keeps every alignment.
        /// </summary>
        public ExcelHAlign HorizontalAlignment
        {
            get => _read.Alignment.Horizontal == XLAlignmentHorizontalValues.Center ? ExcelHAlign.HAlignCenter : ExcelHAlign.HAlignGeneral;
            set => _style.Alignment.Horizontal = value == ExcelHAlign.HAlignCenter ? XLAlignmentHorizontalValues.Center : XLAlignmentHorizontalValues.General;
        }

        public bool WrapText
        {
            get => _read.Alignment.WrapText;
            set => _style.Alignment.WrapText = value;
        }

        public string NumberFormat
        {
            get => !string.IsNullOrEmpty(_read.NumberFormat.Format) ? _read.NumberFormat.Format
                : BuiltInFormats.TryGetValue(_read.NumberFormat.NumberFormatId, out var format) ? format : "General";
            set => _style.NumberFormat.Format = value;
        }

        public bool Bold
        {
            get => _read.Font.Bold;
            set => _style.Font.Bold = value;
        }

        public bool Italic
        {
            get => _read.Font.Italic;
            set => _style.Font.Italic = value;
        }

        public double Size
        {
            get => _read.Font.FontSize;
            set => _style.Font.FontSize = value;
        }

        ExcelKnownColors IFont.Color
        {
            get => FromXL(_read.Font.FontColor);
            set => _style.Font.FontColor = XLColor.FromIndex((int)value);
        }

        public IBorder this[ExcelBordersIndex index] => new Border(_read.Border, _style.Border, index);

        public ExcelLineStyle LineStyle
        {
            get => FromXL(_read.Border.LeftBorder);
            set
            {
                var line = ToXL(value);
                _style.Border.LeftBorder = line;
                _style.Border.TopBorder = line;
                _style.Border.RightBorder = line;
                _style.Border.BottomBorder = line;
            }
        }

        Color IInterior.Color
        {
            get => FillColor;
            set => FillColor = value;
        }

        public ExcelKnownColors ColorIndex
        {
            get => FromXL(_read.Fill.BackgroundColor);
            set
            {
                _style.Fill.PatternType = XLFillPatternValues.Solid;
                _style.Fill.BackgroundColor = XLColor.FromIndex((int)value);
            }
        }

        private Color FillColor
        {
            get
            {
                var color = _read.Fill.BackgroundColor;
                return color.ColorType == XLColorType.Color ? Color.FromArgb(color.Color.ToArgb()) : Color.FromArgb(0);
            }
            set
            {
                _style.Fill.PatternType = XLFillPatternValues.Solid;
                _style.Fill.BackgroundColor = XLColor.FromArgb(value.ToArgb());
            }
        }

        /// <summary>
        /// Only thin, medium and thick lines map across; dashed, dotted, double and the other
        /// ExcelLineStyle values become no border in this stub, unlike Syncfusion, which draws each
        /// of them.
        /// </summary>
        internal static XLBorderStyleValues ToXL(ExcelLineStyle line) => line switch
        {
            ExcelLineStyle.Thin => XLBorderStyleValues.Thin,
            ExcelLineStyle.Medium => XLBorderStyleValues.Medium,
            ExcelLineStyle.Thick => XLBorderStyleValues.Thick,
            _ => XLBorderStyleValues.None
        };

        /// <summary>
        /// Reading gives back only the same three styles, so a dashed or double edge reads as None
        /// here, while Syncfusion reports its real style.
        /// </summary>
        internal static ExcelLineStyle FromXL(XLBorderStyleValues line) => line switch
        {
            XLBorderStyleValues.Thin => ExcelLineStyle.Thin,
            XLBorderStyleValues.Medium => ExcelLineStyle.Medium,
            XLBorderStyleValues.Thick => ExcelLineStyle.Thick,
            _ => ExcelLineStyle.None
        };

        private static ExcelKnownColors FromXL(XLColor color) =>
            color.ColorType == XLColorType.Indexed ? (ExcelKnownColors)color.Indexed : default;

        private sealed class Border : IBorder
        {
            private readonly IXLBorder _read;
            private readonly IXLBorder _border;
            private readonly ExcelBordersIndex _index;

            internal Border(IXLBorder read, IXLBorder border, ExcelBordersIndex index)
            {
                _read = read;
                _border = border;
                _index = index;
            }

            public ExcelLineStyle LineStyle
            {
                get => FromXL(_index switch
                {
                    ExcelBordersIndex.EdgeLeft => _read.LeftBorder,
                    ExcelBordersIndex.EdgeTop => _read.TopBorder,
                    ExcelBordersIndex.EdgeRight => _read.RightBorder,
                    ExcelBordersIndex.EdgeBottom => _read.BottomBorder,
                    _ => _read.DiagonalBorder
                });
                set
                {
                    var line = ToXL(value);
                    switch (_index)
                    {
                        case ExcelBordersIndex.EdgeLeft:
                            _border.LeftBorder = line;
                            break;
                        case ExcelBordersIndex.EdgeTop:
                            _border.TopBorder = line;
                            break;
                        case ExcelBordersIndex.EdgeRight:
                            _border.RightBorder = line;
                            break;
                        case ExcelBordersIndex.EdgeBottom:
                            _border.BottomBorder = line;
                            break;
                        default:
                            _border.DiagonalBorder = line;
                            ShowDiagonalLine = value != ExcelLineStyle.None;
                            break;
                    }
                }
            }

            public bool ShowDiagonalLine
            {
                get => _index == ExcelBordersIndex.DiagonalUp ? _read.DiagonalUp : _index == ExcelBordersIndex.DiagonalDown && _read.DiagonalDown;
                set
                {
                    if (_index == ExcelBordersIndex.DiagonalUp)
                    {
                        _border.DiagonalUp = value;
                    }
                    else if (_index == ExcelBordersIndex.DiagonalDown)
                    {
                        _border.DiagonalDown = value;
                    }
                }
            }
        }
    }
}
