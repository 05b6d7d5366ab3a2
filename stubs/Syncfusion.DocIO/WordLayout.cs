// Stand-in for the page layout of the Syncfusion Word-to-PDF converter: Word paragraphs and tables are broken into
// lines and drawn on PDF pages through PDFsharp. Font names not installed are offered to the document's
// FontSettings.SubstituteFont handlers first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using PdfSharp.Drawing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Syncfusion.DocIO.DLS
{
    internal sealed class WordLayout
    {
        private readonly WordDocument _document;
        private readonly PdfSharp.Pdf.PdfDocument _pdf;
        private readonly XGraphics _measure;
        private readonly Dictionary<string, string> _families = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> _listCounters = new();
        private readonly string _themeFont;
        private XGraphics _g;
        private double _y;
        private double _pageWidth = 595, _pageHeight = 842, _left = 72, _right = 72, _top = 72, _bottom = 72, _headerTop = 36, _footerBottom = 36;
        private Header _header;
        private Footer _footer;

        internal WordLayout(WordDocument document, PdfSharp.Pdf.PdfDocument pdf)
        {
            _document = document;
            _pdf = pdf;
            _measure = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
            _themeFont = document.Main.ThemePart?.Theme?.ThemeElements?.FontScheme?.MinorFont?.LatinFont?.Typeface?.Value ?? "Calibri";
        }

        private double ContentWidth => _pageWidth - _left - _right;

        internal void Render()
        {
            var body = _document.BodyElement;
            // One set of page size, margins, header and footer is used for every page. It comes
            // from the body's last sectPr, or else from the first one found. DocIO's converter
            // lays out each section with its own settings.
            ReadSection(body.Elements<SectionProperties>().LastOrDefault() ?? body.Descendants<SectionProperties>().FirstOrDefault());
            NewPage();
            foreach (var block in body.ChildElements)
            {
                DrawBlock(block);
            }
            _g?.Dispose();
        }

        private void ReadSection(SectionProperties section)
        {
            var size = section?.GetFirstChild<PageSize>();
            var margin = section?.GetFirstChild<PageMargin>();
            if (size?.Width != null) _pageWidth = size.Width.Value / 20d;
            if (size?.Height != null) _pageHeight = size.Height.Value / 20d;
            if (margin?.Left != null) _left = margin.Left.Value / 20d;
            if (margin?.Right != null) _right = margin.Right.Value / 20d;
            if (margin?.Top != null) _top = Math.Abs(margin.Top.Value) / 20d;
            if (margin?.Bottom != null) _bottom = Math.Abs(margin.Bottom.Value) / 20d;
            if (margin?.Header != null) _headerTop = margin.Header.Value / 20d;
            if (margin?.Footer != null) _footerBottom = margin.Footer.Value / 20d;
            var main = _document.Main;
            string Reference<T>(IEnumerable<T> references, Func<T, HeaderFooterValues?> type, Func<T, string> id) =>
                references.OrderBy(r => type(r) == HeaderFooterValues.Default ? 0 : 1).Select(id).FirstOrDefault();
            var headerId = Reference(section?.Elements<HeaderReference>() ?? Enumerable.Empty<HeaderReference>(), r => r.Type?.Value, r => r.Id?.Value);
            var footerId = Reference(section?.Elements<FooterReference>() ?? Enumerable.Empty<FooterReference>(), r => r.Type?.Value, r => r.Id?.Value);
            _header = headerId == null ? null : (main.GetPartById(headerId) as HeaderPart)?.Header;
            _footer = footerId == null ? null : (main.GetPartById(footerId) as FooterPart)?.Footer;
        }

        private void NewPage()
        {
            _g?.Dispose();
            var page = _pdf.AddPage();
            page.Width = XUnit.FromPoint(_pageWidth);
            page.Height = XUnit.FromPoint(_pageHeight);
            _g = XGraphics.FromPdfPage(page);
            if (_header != null)
            {
                var y = _headerTop;
                foreach (var paragraph in _header.Descendants<Paragraph>())
                {
                    y = DrawParagraphAt(paragraph, _left, ContentWidth, y);
                }
            }
            if (_footer != null)
            {
                var paragraphs = _footer.Descendants<Paragraph>().ToList();
                var height = paragraphs.Sum(p => ParagraphHeight(p, ContentWidth));
                var y = _pageHeight - _footerBottom - height;
                foreach (var paragraph in paragraphs)
                {
                    y = DrawParagraphAt(paragraph, _left, ContentWidth, y);
                }
            }
            _y = _top;
        }

        private void DrawBlock(OpenXmlElement block)
        {
            switch (block)
            {
                case Paragraph paragraph:
                    DrawBodyParagraph(paragraph);
                    break;
                case Table table:
                    DrawTable(table);
                    break;
                case SdtBlock sdt:
                    foreach (var inner in sdt.SdtContentBlock?.ChildElements ?? Enumerable.Empty<OpenXmlElement>())
                    {
                        DrawBlock(inner);
                    }
                    break;
            }
        }

        // ---- paragraphs ----

        private void DrawBodyParagraph(Paragraph paragraph)
        {
            var format = ParagraphFormat.Of(_document, paragraph);
            if (format.PageBreakBefore && _y > _top)
            {
                NewPage();
            }
            _y += format.Before;
            var lines = BuildLines(paragraph, format, ContentWidth);
            foreach (var line in lines)
            {
                if (line.PageBreak)
                {
                    NewPage();
                    continue;
                }
                if (_y + line.Height > _pageHeight - _bottom && _y > _top)
                {
                    NewPage();
                }
                DrawLine(_g, line, format, _left, ContentWidth, _y);
                _y += line.Height;
            }
            _y += format.After;
            // Every section break with content after it starts a new page here, whatever its type.
            // DocIO keeps a continuous break on the same page and puts odd and even breaks on the
            // matching side.
            if (paragraph.ParagraphProperties?.SectionProperties != null && paragraph.ElementsAfter().Any(e => e is Paragraph or Table))
            {
                NewPage();
            }
        }

        private double DrawParagraphAt(Paragraph paragraph, double x, double width, double y)
        {
            var format = ParagraphFormat.Of(_document, paragraph);
            y += format.Before;
            foreach (var line in BuildLines(paragraph, format, width).Where(l => !l.PageBreak))
            {
                DrawLine(_g, line, format, x, width, y);
                y += line.Height;
            }
            return y + format.After;
        }

        private double ParagraphHeight(Paragraph paragraph, double width)
        {
            var format = ParagraphFormat.Of(_document, paragraph);
            return format.Before + BuildLines(paragraph, format, width).Where(l => !l.PageBreak).Sum(l => l.Height) + format.After;
        }

        private sealed class Line
        {
            internal List<Piece> Pieces { get; } = new();
            internal double Width;
            internal double Ascent;
            internal double Descent;
            internal double Factor = 1;
            internal bool First;
            internal bool PageBreak;
            internal double Height => Math.Max(Ascent + Descent, 1) * Factor;
        }

        private sealed class Piece
        {
            internal string Text;
            internal XFont Font;
            internal XBrush Brush;
            internal XImage Image;
            internal bool? CheckBox;
            internal double Width;
            internal double Height;
            internal double Ascent => Image != null ? Height : Height * 0.8;
            internal double Descent => Image != null ? 0 : Height * 0.2;
        }

        private List<Line> BuildLines(Paragraph paragraph, ParagraphFormat format, double width)
        {
            var pieces = Pieces(paragraph, format);
            var lines = new List<Line>();
            var line = new Line { First = true, Factor = format.LineFactor };
            double Room(Line l) => width - format.Left - format.Right - (l.First ? format.FirstLine : 0);
            void Close()
            {
                if (line.Ascent == 0)
                {
                    var font = NewFont(format.Run);
                    line.Ascent = font.GetHeight() * 0.8;
                    line.Descent = font.GetHeight() * 0.2;
                }
                lines.Add(line);
                line = new Line { Factor = format.LineFactor };
            }
            foreach (var piece in pieces.SelectMany(p => Fit(p, width - format.Left - format.Right)))
            {
                if (piece == null)
                {
                    Close();
                    continue;
                }
                if (piece.Text == "\f")
                {
                    Close();
                    lines.Add(new Line { PageBreak = true });
                    continue;
                }
                if (piece.Text == "\t")
                {
                    // A tab goes to the next multiple of 36 points measured from the indent. Tab
                    // stops defined in the paragraph or its style are not read, whereas DocIO
                    // aligns to them.
                    var stop = (Math.Floor((line.Width + (line.First ? format.FirstLine : 0)) / 36) + 1) * 36 - (line.First ? format.FirstLine : 0);
                    piece.Width = Math.Max(stop - line.Width, 1);
                    piece.Text = " ";
                }
                var fits = line.Width + piece.Width - (piece.Text?.EndsWith(" ") == true ? _measure.MeasureString(" ", piece.Font).Width : 0) <= Room(line);
                if (!fits && line.Pieces.Count > 0)
                {
                    Close();
                    if (piece.Text is { } text && text.Trim().Length == 0)
                    {
                        continue;
                    }
                }
                line.Pieces.Add(piece);
                line.Width += piece.Width;
                line.Ascent = Math.Max(line.Ascent, piece.Ascent);
                line.Descent = Math.Max(line.Descent, piece.Descent);
            }
            if (line.Pieces.Count > 0 || lines.Count == 0)
            {
                Close();
            }
            return lines;
        }

        /// <summary>A word wider than the line is cut into parts that fit.</summary>
        private IEnumerable<Piece> Fit(Piece piece, double room)
        {
            if (piece?.Font == null || piece.Text == null || piece.Text.Length < 2 || piece.Width <= room || room <= 0)
            {
                yield return piece;
                yield break;
            }
            var start = 0;
            for (var end = 1; end <= piece.Text.Length; end++)
            {
                var part = piece.Text.Substring(start, end - start);
                if (end == piece.Text.Length || _measure.MeasureString(piece.Text.Substring(start, end + 1 - start), piece.Font).Width > room)
                {
                    yield return new Piece { Text = part, Font = piece.Font, Brush = piece.Brush, Width = _measure.MeasureString(part, piece.Font).Width, Height = piece.Height };
                    start = end;
                }
            }
        }

        private void DrawLine(XGraphics g, Line line, ParagraphFormat format, double x, double width, double y)
        {
            var left = x + format.Left + (line.First ? format.FirstLine : 0);
            var room = width - format.Left - format.Right - (line.First ? format.FirstLine : 0);
            var used = line.Width - (line.Pieces.LastOrDefault()?.Text is { } last ? last.Length - last.TrimEnd().Length : 0) * 3;
            // Only center and right or end alignment move the line. Justified text is drawn
            // left-aligned here, whereas DocIO spreads it across the line.
            if (format.Alignment == JustificationValues.Center)
            {
                left += Math.Max(0, (room - used) / 2);
            }
            else if (format.Alignment == JustificationValues.Right || format.Alignment == JustificationValues.End)
            {
                left += Math.Max(0, room - used);
            }
            var baseline = y + line.Ascent * line.Factor;
            foreach (var piece in line.Pieces)
            {
                if (piece.Image != null)
                {
                    g.DrawImage(piece.Image, left, baseline - piece.Height, piece.Width, piece.Height);
                }
                else if (piece.CheckBox.HasValue)
                {
                    var side = piece.Height * 0.7;
                    var box = new XRect(left + 1, baseline - side, side, side);
                    var pen = new XPen(XColors.Black, 0.6);
                    g.DrawRectangle(pen, box);
                    if (piece.CheckBox.Value)
                    {
                        g.DrawLine(pen, box.TopLeft, box.BottomRight);
                        g.DrawLine(pen, box.TopRight, box.BottomLeft);
                    }
                }
                else if (!string.IsNullOrEmpty(piece.Text))
                {
                    g.DrawString(piece.Text, piece.Font, piece.Brush, left, baseline, XStringFormats.BaseLineLeft);
                }
                left += piece.Width;
            }
        }

        /// <summary>The paragraph's content as words, tabs, pictures and boxes; null is a line break, "\f" a page break.</summary>
        private List<Piece> Pieces(Paragraph paragraph, ParagraphFormat format)
        {
            var pieces = new List<Piece>();
            if (format.ListLevel.HasValue)
            {
                var key = format.ListId + ":" + format.ListLevel;
                _listCounters[key] = _listCounters.TryGetValue(key, out var n) ? n + 1 : 1;
                // Each list item is labelled with a plain running number and a dot, or with a
                // fixed bullet. The level's number format, text pattern and bullet character are
                // not read, and no counter restarts when a higher level advances. DocIO follows
                // the numbering definition for all of these.
                var label = format.ListBullet ? "•" : _listCounters[key] + ".";
                var font = NewFont(format.Run);
                pieces.Add(new Piece { Text = label + " ", Font = font, Brush = XBrushes.Black, Width = _measure.MeasureString(label + " ", font).Width, Height = font.GetHeight() });
            }
            var depth = 0;
            var inResult = new Stack<bool>();
            foreach (var run in TextMap.Runs(paragraph))
            {
                var fieldChar = run.GetFirstChild<FieldChar>();
                if (fieldChar?.FieldCharType?.Value == FieldCharValues.Begin)
                {
                    var box = fieldChar.Descendants<CheckBox>().FirstOrDefault();
                    if (box != null)
                    {
                        var state = box.GetFirstChild<Checked>()?.Val?.Value ?? box.GetFirstChild<DefaultCheckBoxFormFieldState>()?.Val?.Value ?? false;
                        var font = NewFont(RunFormat.Of(_document, paragraph, run, format.Run));
                        pieces.Add(new Piece { CheckBox = state, Width = font.GetHeight() * 0.9, Height = font.GetHeight() });
                    }
                    depth++;
                    inResult.Push(false);
                    continue;
                }
                if (fieldChar?.FieldCharType?.Value == FieldCharValues.Separate && inResult.Count > 0)
                {
                    inResult.Pop();
                    inResult.Push(true);
                    continue;
                }
                if (fieldChar?.FieldCharType?.Value == FieldCharValues.End && inResult.Count > 0)
                {
                    inResult.Pop();
                    depth--;
                    continue;
                }
                if (depth > 0 && !inResult.Peek())
                {
                    continue;
                }
                var runFormat = RunFormat.Of(_document, paragraph, run, format.Run);
                if (runFormat.Hidden)
                {
                    continue;
                }
                var xFont = NewFont(runFormat);
                var brush = new XSolidBrush(runFormat.Color);
                foreach (var element in run.ChildElements)
                {
                    switch (element)
                    {
                        case Text text:
                            foreach (Match word in Regex.Matches(runFormat.Caps ? text.Text.ToUpperInvariant() : text.Text, @"\S+\s*|\s+"))
                            {
                                pieces.Add(new Piece { Text = word.Value, Font = xFont, Brush = brush, Width = _measure.MeasureString(word.Value, xFont).Width, Height = xFont.GetHeight() });
                            }
                            break;
                        case TabChar:
                            pieces.Add(new Piece { Text = "\t", Font = xFont, Brush = brush, Height = xFont.GetHeight() });
                            break;
                        case Break br when br.Type?.Value == BreakValues.Page:
                            pieces.Add(new Piece { Text = "\f" });
                            break;
                        case Break or CarriageReturn:
                            pieces.Add(null);
                            break;
                        case DocumentFormat.OpenXml.Wordprocessing.Drawing or Picture:
                            var image = Image(paragraph, element);
                            if (image != null)
                            {
                                pieces.Add(image);
                            }
                            break;
                    }
                }
            }
            return pieces;
        }

        private Piece Image(Paragraph paragraph, OpenXmlElement drawing)
        {
            // Anchored (floating) pictures are placed in the text flow like inline ones here.
            // DocIO positions them at their anchor and wraps text around them.
            try
            {
                var id = drawing.Descendants<A.Blip>().FirstOrDefault()?.Embed?.Value
                         ?? drawing.Descendants<DocumentFormat.OpenXml.Vml.ImageData>().FirstOrDefault()?.RelationshipId?.Value;
                if (id == null || _document.PartOf(paragraph).GetPartById(id) is not ImagePart part)
                {
                    return null;
                }
                var data = new MemoryStream();
                using (var stream = part.GetStream())
                {
                    stream.CopyTo(data);
                }
                var image = Syncfusion.Pdf.Graphics.ImageLoader.Load(data.ToArray());
                double width = image.PointWidth, height = image.PointHeight;
                var extent = drawing.Descendants<DW.Extent>().FirstOrDefault();
                if (extent?.Cx != null && extent.Cy != null)
                {
                    width = extent.Cx.Value / 12700d;
                    height = extent.Cy.Value / 12700d;
                }
                var style = drawing.Descendants().FirstOrDefault(e => e.LocalName == "shape")?.GetAttributes().FirstOrDefault(a => a.LocalName == "style").Value;
                if (style != null)
                {
                    width = Points(style, "width") ?? width;
                    height = Points(style, "height") ?? height;
                }
                var scale = Math.Min(1, ContentWidth / width);
                return new Piece { Image = image, Width = width * scale, Height = height * scale };
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static double? Points(string style, string name)
        {
            var match = Regex.Match(style, name + @"\s*:\s*([\d.]+)(pt|in|px)?", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                return null;
            }
            var value = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            return match.Groups[2].Value switch { "in" => value * 72, "px" => value * 0.75, _ => value };
        }

        private XFont NewFont(RunFormat format)
        {
            var style = (format.Bold ? XFontStyleEx.Bold : 0) | (format.Italic ? XFontStyleEx.Italic : 0) | (format.Underline ? XFontStyleEx.Underline : 0);
            return new XFont(Family(format.Font ?? _themeFont), format.Size, style);
        }

        /// <summary>The family to draw with: installed as named, else what the SubstituteFont handlers give.</summary>
        private string Family(string name)
        {
            if (_families.TryGetValue(name, out var family))
            {
                return family;
            }
            family = name;
            if (!Syncfusion.Pdf.FontResolver.IsAvailable(name))
            {
                var args = _document.FontSettings.Substitute(name);
                if (args.AlternateFontStream != null)
                {
                    var data = new MemoryStream();
                    args.AlternateFontStream.CopyTo(data);
                    Syncfusion.Pdf.FontResolver.Register(name, data.ToArray());
                }
                else if (!string.IsNullOrEmpty(args.AlternateFontName))
                {
                    family = args.AlternateFontName;
                }
            }
            _families[name] = family;
            return family;
        }

        // ---- tables ----

        private void DrawTable(Table table)
        {
            var grid = table.GetFirstChild<TableGrid>()?.Elements<GridColumn>().Select(c => (c.Width?.Value == null ? 0 : double.Parse(c.Width.Value, CultureInfo.InvariantCulture)) / 20d).ToList() ?? new List<double>();
            var columnCount = Math.Max(grid.Count, table.Elements<TableRow>().Select(r => r.Elements<TableCell>().Sum(c => c.TableCellProperties?.GridSpan?.Val?.Value ?? 1)).DefaultIfEmpty(1).Max());
            while (grid.Count < columnCount)
            {
                grid.Add(0);
            }
            if (grid.Sum() <= 0)
            {
                grid = grid.Select(_ => ContentWidth / columnCount).ToList();
            }
            var scale = Math.Min(1, ContentWidth / grid.Sum());
            grid = grid.Select(w => w * scale).ToList();
            var borders = HasBorders(table);
            const double pad = 5.4;
            foreach (var row in table.Elements<TableRow>())
            {
                var cells = new List<(TableCell Cell, double X, double Width)>();
                var x = _left;
                var column = 0;
                foreach (var cell in row.Elements<TableCell>())
                {
                    var span = cell.TableCellProperties?.GridSpan?.Val?.Value ?? 1;
                    var width = grid.Skip(column).Take(span).Sum();
                    cells.Add((cell, x, width));
                    x += width;
                    column += span;
                }
                var minimum = (row.TableRowProperties?.GetFirstChild<TableRowHeight>()?.Val?.Value ?? 0) / 20d;
                var height = Math.Max(minimum, cells.Select(c => Content(c.Cell).Sum(p => p is Paragraph paragraph ? ParagraphHeight(paragraph, c.Width - 2 * pad) : 0)).DefaultIfEmpty(0).Max());
                // A row that doesn't fit moves whole to the next page and is never split, and
                // header rows are not repeated on later pages. DocIO can break a row across pages
                // and repeats rows marked as header rows.
                if (_y + height > _pageHeight - _bottom && _y > _top)
                {
                    NewPage();
                }
                foreach (var (cell, cellX, width) in cells)
                {
                    var box = new XRect(cellX, _y, width, height);
                    var fill = cell.TableCellProperties?.Shading?.Fill?.Value;
                    if (fill != null && fill != "auto" && fill.Length == 6)
                    {
                        _g.DrawRectangle(new XSolidBrush(XColor.FromArgb(255 << 24 | int.Parse(fill, NumberStyles.HexNumber))), box);
                    }
                    if (borders)
                    {
                        _g.DrawRectangle(new XPen(XColors.Black, 0.5), box);
                    }
                    // A continued cell of a vertical merge is skipped after its own box is
                    // bordered, so merged cells show a line between rows here. DocIO draws them as
                    // one cell.
                    if (cell.TableCellProperties?.VerticalMerge != null && cell.TableCellProperties.VerticalMerge.Val?.Value != MergedCellValues.Restart)
                    {
                        continue;
                    }
                    var y = _y;
                    foreach (var paragraph in Content(cell).OfType<Paragraph>())
                    {
                        y = DrawParagraphAt(paragraph, cellX + pad, width - 2 * pad, y);
                    }
                }
                _y += height;
            }
        }

        /// <summary>The cell's paragraphs, those of tables inside it included.</summary>
        private static IEnumerable<OpenXmlElement> Content(TableCell cell) => cell.Descendants<Paragraph>();

        private bool HasBorders(Table table)
        {
            bool Shown(TableBorders b) => b != null && b.ChildElements.OfType<BorderType>().Any(e => e.Val?.Value != BorderValues.None && e.Val?.Value != BorderValues.Nil);
            var properties = table.GetFirstChild<TableProperties>();
            if (properties?.TableBorders != null)
            {
                return Shown(properties.TableBorders);
            }
            var styleId = properties?.TableStyle?.Val?.Value;
            var style = _document.Main.StyleDefinitionsPart?.Styles?.Elements<Style>().FirstOrDefault(s => s.StyleId?.Value == styleId);
            return Shown(style?.StyleTableProperties?.TableBorders);
        }

        // ---- formats ----

        private sealed class RunFormat
        {
            internal string Font;
            internal double Size = 11;
            internal bool Bold, Italic, Underline, Hidden, Caps;
            internal XColor Color = XColors.Black;

            internal RunFormat Copy() => (RunFormat)MemberwiseClone();

            internal void Apply(OpenXmlElement properties)
            {
                if (properties == null)
                {
                    return;
                }
                bool On(OpenXmlElement e) => e != null && (e.GetAttributes().FirstOrDefault(a => a.LocalName == "val").Value is not { } v || v is "1" or "true" or "on");
                foreach (var e in properties.ChildElements)
                {
                    switch (e)
                    {
                        case RunFonts fonts:
                            Font = fonts.Ascii?.Value ?? fonts.HighAnsi?.Value ?? Font;
                            break;
                        case FontSize size when size.Val?.Value != null:
                            Size = double.Parse(size.Val.Value, CultureInfo.InvariantCulture) / 2;
                            break;
                        case W.Bold:
                            Bold = On(e);
                            break;
                        case W.Italic:
                            Italic = On(e);
                            break;
                        case W.Underline u:
                            Underline = u.Val?.Value != UnderlineValues.None;
                            break;
                        case Vanish:
                            Hidden = On(e);
                            break;
                        case W.Caps:
                            Caps = On(e);
                            break;
                        case DocumentFormat.OpenXml.Wordprocessing.Color c when c.Val?.Value is { Length: 6 } hex:
                            Color = XColor.FromArgb(255 << 24 | int.Parse(hex, NumberStyles.HexNumber));
                            break;
                    }
                }
            }

            internal static RunFormat Of(WordDocument document, Paragraph paragraph, Run run, RunFormat paragraphFormat)
            {
                var format = paragraphFormat.Copy();
                foreach (var style in Styles.Chain(document, run.RunProperties?.RunStyle?.Val?.Value))
                {
                    format.Apply(style.StyleRunProperties);
                }
                format.Apply(run.RunProperties);
                return format;
            }
        }

        private sealed class ParagraphFormat
        {
            internal JustificationValues Alignment = JustificationValues.Left;
            internal double Before, After, Left, Right, FirstLine, LineFactor = 1;
            internal bool PageBreakBefore, ListBullet;
            internal int? ListLevel;
            internal int ListId;
            internal RunFormat Run = new RunFormat();

            internal void Apply(OpenXmlElement properties)
            {
                if (properties == null)
                {
                    return;
                }
                foreach (var e in properties.ChildElements)
                {
                    switch (e)
                    {
                        case Justification j when j.Val != null:
                            Alignment = j.Val.Value;
                            break;
                        case SpacingBetweenLines s:
                            if (s.Before?.Value != null) Before = double.Parse(s.Before.Value, CultureInfo.InvariantCulture) / 20;
                            if (s.After?.Value != null) After = double.Parse(s.After.Value, CultureInfo.InvariantCulture) / 20;
                            // Only auto line spacing is read. Exact and at-least spacing leave the
                            // factor at 1 here, whereas DocIO applies them as given.
                            if (s.Line?.Value != null && (s.LineRule == null || s.LineRule.Value == LineSpacingRuleValues.Auto))
                                LineFactor = double.Parse(s.Line.Value, CultureInfo.InvariantCulture) / 240;
                            break;
                        case Indentation i:
                            var left = i.Left?.Value ?? i.Start?.Value;
                            var right = i.Right?.Value ?? i.End?.Value;
                            if (left != null) Left = double.Parse(left, CultureInfo.InvariantCulture) / 20;
                            if (right != null) Right = double.Parse(right, CultureInfo.InvariantCulture) / 20;
                            if (i.FirstLine?.Value != null) FirstLine = double.Parse(i.FirstLine.Value, CultureInfo.InvariantCulture) / 20;
                            if (i.Hanging?.Value != null) FirstLine = -double.Parse(i.Hanging.Value, CultureInfo.InvariantCulture) / 20;
                            break;
                        case PageBreakBefore p:
                            PageBreakBefore = p.Val == null || p.Val.Value;
                            break;
                        case NumberingProperties n when n.NumberingId?.Val?.Value is int id && id != 0:
                            ListId = id;
                            ListLevel = n.NumberingLevelReference?.Val?.Value ?? 0;
                            break;
                    }
                }
            }

            internal static ParagraphFormat Of(WordDocument document, Paragraph paragraph)
            {
                var format = new ParagraphFormat();
                var styles = document.Main.StyleDefinitionsPart?.Styles;
                format.Apply(styles?.DocDefaults?.ParagraphPropertiesDefault?.ParagraphPropertiesBaseStyle);
                format.Run.Apply(styles?.DocDefaults?.RunPropertiesDefault?.RunPropertiesBaseStyle);
                var styleId = paragraph.ParagraphProperties?.ParagraphStyleId?.Val?.Value
                              ?? styles?.Elements<Style>().FirstOrDefault(s => s.Type?.Value == StyleValues.Paragraph && s.Default?.Value == true)?.StyleId?.Value;
                foreach (var style in Styles.Chain(document, styleId))
                {
                    format.Apply(style.StyleParagraphProperties);
                    format.Run.Apply(style.StyleRunProperties);
                }
                format.Apply(paragraph.ParagraphProperties);
                format.Run.Apply(paragraph.ParagraphProperties?.ParagraphMarkRunProperties);
                if (format.ListLevel.HasValue)
                {
                    format.ListBullet = IsBullet(document, format.ListId, format.ListLevel.Value);
                }
                return format;
            }

            private static bool IsBullet(WordDocument document, int numberingId, int level)
            {
                var numbering = document.Main.NumberingDefinitionsPart?.Numbering;
                var instance = numbering?.Elements<NumberingInstance>().FirstOrDefault(n => n.NumberID?.Value == numberingId);
                var abstractId = instance?.AbstractNumId?.Val?.Value;
                var definition = numbering?.Elements<AbstractNum>().FirstOrDefault(a => a.AbstractNumberId?.Value == abstractId);
                var levelFormat = definition?.Elements<Level>().FirstOrDefault(l => l.LevelIndex?.Value == level)?.NumberingFormat?.Val?.Value;
                return levelFormat == null || levelFormat == NumberFormatValues.Bullet;
            }
        }

        private static class Styles
        {
            /// <summary>The style and those it is based on, the most basic first.</summary>
            internal static IEnumerable<Style> Chain(WordDocument document, string styleId)
            {
                var all = document.Main.StyleDefinitionsPart?.Styles?.Elements<Style>().ToList() ?? new List<Style>();
                var chain = new List<Style>();
                while (styleId != null && chain.Count < 20)
                {
                    var style = all.FirstOrDefault(s => s.StyleId?.Value == styleId);
                    if (style == null)
                    {
                        break;
                    }
                    chain.Insert(0, style);
                    styleId = style.BasedOn?.Val?.Value;
                }
                return chain;
            }
        }
    }
}
