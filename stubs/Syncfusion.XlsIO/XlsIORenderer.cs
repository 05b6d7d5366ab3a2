// Stand-in for Syncfusion.XlsIORenderer.XlsIORenderer, XlsIORendererSettings and LayoutOptions (Syncfusion
// Excel-to-PDF converter): each visible sheet's cells are drawn on PDF pages with PDFsharp, with their shown
// text, fonts, fills, borders and merges, the sheet cut into pages or scaled as the layout asks.
using System;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;
using PdfSharp.Drawing;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;

namespace Syncfusion.XlsIORenderer
{
    public enum LayoutOptions
    {
        NoScaling,
        FitSheetOnOnePage,
        FitAllColumnsOnOnePage
    }

    public class XlsIORendererSettings
    {
        /// <summary>Gives the page size and margins.</summary>
        public PdfDocument TemplateDocument { get; set; }

        public LayoutOptions LayoutOptions { get; set; }
    }

    public class XlsIORenderer
    {
        public PdfDocument ConvertToPDF(IWorkbook workbook) => ConvertToPDF(workbook, new XlsIORendererSettings());

        public PdfDocument ConvertToPDF(IWorkbook workbook, XlsIORendererSettings settings)
        {
            var pdf = new PdfDocument();
            var template = settings.TemplateDocument ?? pdf;
            foreach (var sheet in workbook.Worksheets.Where(s => s.Visibility == WorksheetVisibility.Visible))
            {
                RenderSheet(((Worksheet)sheet).Sheet, pdf, template.PageSettings, settings.LayoutOptions);
            }
            return pdf;
        }

        /// <summary>
        /// The sheet's own page setup (orientation, paper size, print area, page breaks, print
        /// titles) is not read: pages take the template's size and margins and are cut only where
        /// rows or columns overflow, unlike Syncfusion, which follows the page setup.
        /// </summary>
        private static void RenderSheet(IXLWorksheet sheet, PdfDocument pdf, PdfPageSettings page, LayoutOptions layout)
        {
            var used = sheet.RangeUsed(XLCellsUsedOptions.Contents);
            if (used == null)
            {
                return;
            }
            var lastRow = used.LastRow().RowNumber();
            var lastColumn = used.LastColumn().ColumnNumber();
            // Column width is in characters of the default font: about 7 pixels each plus 5 of padding, 0.75 points a pixel.
            var widths = Enumerable.Range(1, lastColumn).Select(c => sheet.Column(c).IsHidden ? 0 : (sheet.Column(c).Width * 7 + 5) * 0.75).ToArray();
            var heights = Enumerable.Range(1, lastRow).Select(r => sheet.Row(r).IsHidden ? 0 : sheet.Row(r).Height).ToArray();
            var areaWidth = page.Size.Width - page.Margins.Left - page.Margins.Right;
            var areaHeight = page.Size.Height - page.Margins.Top - page.Margins.Bottom;
            var scale = layout switch
            {
                LayoutOptions.FitSheetOnOnePage => Math.Min(1, Math.Min(areaWidth / widths.Sum(), areaHeight / heights.Sum())),
                LayoutOptions.FitAllColumnsOnOnePage => Math.Min(1, areaWidth / widths.Sum()),
                _ => 1d
            };
            foreach (var columns in Bands(widths, areaWidth / scale))
            {
                foreach (var rows in Bands(heights, areaHeight / scale))
                {
                    var pdfPage = pdf.Inner.AddPage();
                    pdfPage.Width = XUnit.FromPoint(page.Size.Width);
                    pdfPage.Height = XUnit.FromPoint(page.Size.Height);
                    using var g = XGraphics.FromPdfPage(pdfPage);
                    g.TranslateTransform(page.Margins.Left, page.Margins.Top);
                    g.ScaleTransform(scale);
                    DrawCells(g, sheet, rows, columns, widths, heights);
                }
            }
        }

        /// <summary>Splits 1-based rows or columns into runs that fit the length; one that is too long gets a run of its own.</summary>
        private static List<(int First, int Last)> Bands(double[] sizes, double length)
        {
            var bands = new List<(int, int)>();
            var first = 1;
            double sum = 0;
            for (var i = 1; i <= sizes.Length; i++)
            {
                if (sum > 0 && sum + sizes[i - 1] > length)
                {
                    bands.Add((first, i - 1));
                    first = i;
                    sum = 0;
                }
                sum += sizes[i - 1];
            }
            bands.Add((first, sizes.Length));
            return bands;
        }

        private static void DrawCells(XGraphics g, IXLWorksheet sheet, (int First, int Last) rows, (int First, int Last) columns, double[] widths, double[] heights)
        {
            double Left(int c) => widths.Skip(columns.First - 1).Take(c - columns.First).Sum();
            double Top(int r) => heights.Skip(rows.First - 1).Take(r - rows.First).Sum();
            for (var r = rows.First; r <= rows.Last; r++)
            {
                for (var c = columns.First; c <= columns.Last; c++)
                {
                    var cell = sheet.Cell(r, c);
                    var lastR = r;
                    var lastC = c;
                    if (cell.IsMerged())
                    {
                        var merged = cell.MergedRange().RangeAddress;
                        if (merged.FirstAddress.RowNumber != r || merged.FirstAddress.ColumnNumber != c)
                        {
                            continue;
                        }
                        lastR = Math.Min(merged.LastAddress.RowNumber, rows.Last);
                        lastC = Math.Min(merged.LastAddress.ColumnNumber, columns.Last);
                    }
                    var box = new XRect(Left(c), Top(r), Left(lastC + 1) - Left(c), Top(lastR + 1) - Top(r));
                    if (box.Width <= 0 || box.Height <= 0)
                    {
                        continue;
                    }
                    DrawCell(g, cell, box);
                }
            }
        }

        /// <summary>
        /// Text is drawn on one line, centred vertically and clipped to the cell; wrapping,
        /// vertical alignment, indents, rotation and diagonal borders are not drawn here, while
        /// Syncfusion renders them.
        /// </summary>
        private static void DrawCell(XGraphics g, IXLCell cell, XRect box)
        {
            var style = cell.Style;
            var fill = Color(style.Fill.BackgroundColor);
            if (style.Fill.PatternType != XLFillPatternValues.None && fill.HasValue)
            {
                g.DrawRectangle(new XSolidBrush(fill.Value), box);
            }
            DrawEdge(g, style.Border.TopBorder, style.Border.TopBorderColor, box.TopLeft, box.TopRight);
            DrawEdge(g, style.Border.BottomBorder, style.Border.BottomBorderColor, box.BottomLeft, box.BottomRight);
            DrawEdge(g, style.Border.LeftBorder, style.Border.LeftBorderColor, box.TopLeft, box.BottomLeft);
            DrawEdge(g, style.Border.RightBorder, style.Border.RightBorderColor, box.TopRight, box.BottomRight);
            string text;
            try
            {
                text = cell.GetFormattedString();
            }
            catch (Exception)
            {
                text = cell.CachedValue.ToString();
            }
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            var fontStyle = (style.Font.Bold ? XFontStyleEx.Bold : 0) | (style.Font.Italic ? XFontStyleEx.Italic : 0);
            var font = new XFont(string.IsNullOrEmpty(style.Font.FontName) ? "Arial" : style.Font.FontName, style.Font.FontSize > 0 ? style.Font.FontSize : 11, fontStyle);
            var brush = new XSolidBrush(Color(style.Font.FontColor) ?? XColors.Black);
            var alignment = style.Alignment.Horizontal;
            var isNumber = cell.DataType is XLDataType.Number or XLDataType.DateTime;
            var inner = new XRect(box.X + 2, box.Y, Math.Max(0, box.Width - 4), box.Height);
            var format = alignment == XLAlignmentHorizontalValues.Center || alignment == XLAlignmentHorizontalValues.CenterContinuous ? XStringFormats.Center
                : alignment == XLAlignmentHorizontalValues.Right || (alignment == XLAlignmentHorizontalValues.General && isNumber) ? XStringFormats.CenterRight
                : XStringFormats.CenterLeft;
            g.Save();
            g.IntersectClip(box);
            g.DrawString(text, font, brush, inner, format);
            g.Restore();
        }

        private static void DrawEdge(XGraphics g, XLBorderStyleValues line, XLColor color, XPoint from, XPoint to)
        {
            if (line == XLBorderStyleValues.None)
            {
                return;
            }
            // Every line is drawn solid; dashed and dotted styles only change the pen width here,
            // unlike Syncfusion, which draws the dash pattern.
            var width = line is XLBorderStyleValues.Thick ? 2 : line is XLBorderStyleValues.Medium or XLBorderStyleValues.MediumDashed ? 1.25 : 0.5;
            g.DrawLine(new XPen(Color(color) ?? XColors.Black, width), from, to);
        }

        private static XColor? Color(XLColor color)
        {
            try
            {
                // Theme colours give null, so a themed fill is left out and themed text or edges
                // fall back to black, unlike Syncfusion, which resolves theme colours.
                if (color == null || !color.HasValue || color.ColorType == XLColorType.Theme)
                {
                    return null;
                }
                var c = color.Color;
                return XColor.FromArgb(c.A, c.R, c.G, c.B);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
