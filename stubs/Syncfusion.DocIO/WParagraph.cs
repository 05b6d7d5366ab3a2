// Stand-in for Syncfusion.DocIO.DLS.WParagraph, ParagraphItem, WTextRange, WPicture, WCheckBox and the
// paragraph's ChildEntities (Syncfusion Essential DocIO), each over Open XML runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using WDrawing = DocumentFormat.OpenXml.Wordprocessing.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class WParagraph
    {
        private readonly WordDocument _document;

        internal WParagraph(WordDocument document, Paragraph paragraph)
        {
            _document = document;
            Element = paragraph;
        }

        internal Paragraph Element { get; }

        /// <summary>Text runs, pictures and check boxes, in order.</summary>
        public EntityCollection ChildEntities => new EntityCollection(TextMap.Runs(Element)
            .Where(r => !IsFieldPart(r) || CheckBoxRun(r) != null)
            .Select(r => ParagraphItem.For(_document, r)).ToList());

        public WTextRange AppendText(string text)
        {
            var run = NewRun();
            run.AppendChild(new Text(text ?? string.Empty) { Space = SpaceProcessingModeValues.Preserve });
            Element.AppendChild(run);
            return new WTextRange(_document, run);
        }

        /// <summary>
        /// breakType is not read here, so a line break is always added. DocIO instead adds a page
        /// break for BreakType.PageBreak and a column break for BreakType.ColumnBreak.
        /// </summary>
        public void AppendBreak(BreakType breakType)
        {
            var run = NewRun();
            run.AppendChild(new Break());
            Element.AppendChild(run);
        }

        /// <summary>The picture at its size in pixels at 96 dpi.</summary>
        public WPicture AppendPicture(Stream imageStream)
        {
            var data = new MemoryStream();
            imageStream.CopyTo(data);
            var bytes = data.ToArray();
            var id = _document.AddImage(_document.PartOf(Element), bytes);
            var (width, height) = ImageSize(bytes);
            var number = (uint)(_document.Main.Document.Descendants<DW.DocProperties>().Count() + 1);
            var drawing = new WDrawing(
                $"<w:drawing xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" " +
                "xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\" " +
                "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" " +
                "xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\" " +
                "xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
                $"<wp:inline distT=\"0\" distB=\"0\" distL=\"0\" distR=\"0\"><wp:extent cx=\"{width * 9525L}\" cy=\"{height * 9525L}\"/>" +
                $"<wp:docPr id=\"{number}\" name=\"Picture {number}\"/>" +
                "<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\">" +
                $"<pic:pic><pic:nvPicPr><pic:cNvPr id=\"{number}\" name=\"Picture {number}\"/><pic:cNvPicPr/></pic:nvPicPr>" +
                $"<pic:blipFill><a:blip r:embed=\"{id}\"/><a:stretch><a:fillRect/></a:stretch></pic:blipFill>" +
                $"<pic:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"{width * 9525L}\" cy=\"{height * 9525L}\"/></a:xfrm>" +
                "<a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></pic:spPr></pic:pic></a:graphicData></a:graphic></wp:inline></w:drawing>");
            var run = new Run(drawing);
            Element.AppendChild(run);
            return new WPicture(_document, run);
        }

        public WCheckBox AppendCheckBox() =>
            AppendCheckBox("Check" + (_document.Main.Document.Descendants<CheckBox>().Count() + 1), false);

        /// <summary>A Word check box form field.</summary>
        public WCheckBox AppendCheckBox(string checkBoxName, bool checkedState)
        {
            var begin = new Run(new FieldChar(new FormFieldData(
                new FormFieldName { Val = checkBoxName.Length > 20 ? checkBoxName.Substring(0, 20) : checkBoxName },
                new Enabled(),
                new CalculateOnExit { Val = false },
                new CheckBox(new AutomaticallySizeFormField(), new DefaultCheckBoxFormFieldState { Val = checkedState })))
            { FieldCharType = FieldCharValues.Begin });
            Element.AppendChild(begin);
            Element.AppendChild(new Run(new FieldCode(" FORMCHECKBOX ") { Space = SpaceProcessingModeValues.Preserve }));
            Element.AppendChild(new Run(new FieldChar { FieldCharType = FieldCharValues.End }));
            return new WCheckBox(_document, begin);
        }

        /// <summary>Adds the HTML's text, with bold, italic, underline, line breaks, paragraphs and list items.</summary>
        public void AppendHTML(string html)
        {
            HtmlImport.Append(this, html);
        }

        public int Replace(string given, string replace, bool caseSensitive, bool wholeWord) =>
            string.IsNullOrEmpty(given) ? 0 : TextMap.Replace(Element, TextMap.Pattern(given, caseSensitive, wholeWord), replace ?? string.Empty);

        internal WordDocument Document => _document;

        /// <summary>A run with the format of the paragraph's last text run.</summary>
        internal Run NewRun()
        {
            var run = new Run();
            var format = TextMap.Runs(Element).LastOrDefault(r => r.Elements<Text>().Any())?.RunProperties;
            if (format != null)
            {
                run.AppendChild(format.CloneNode(true));
            }
            return run;
        }

        internal static FieldChar CheckBoxRun(Run run) =>
            run.Elements<FieldChar>().FirstOrDefault(f => f.FieldCharType?.Value == FieldCharValues.Begin && f.Descendants<CheckBox>().Any());

        private static bool IsFieldPart(Run run) => run.Elements<FieldChar>().Any() || run.Elements<FieldCode>().Any();

        private static (long Width, long Height) ImageSize(byte[] bytes)
        {
            try
            {
                using var codec = SkiaSharp.SKCodec.Create(new MemoryStream(bytes));
                if (codec != null)
                {
                    return (codec.Info.Width, codec.Info.Height);
                }
            }
            catch (Exception)
            {
            }
            return (100, 100);
        }
    }

    /// <summary>
    /// ChildEntities builds a new list on every read, so this collection is a snapshot. Runs added
    /// to the paragraph after it is taken don't appear in it. DocIO's ChildEntities, by contrast,
    /// is the paragraph's live collection.
    /// </summary>
    public class EntityCollection : IEnumerable
    {
        private readonly List<ParagraphItem> _items;

        internal EntityCollection(List<ParagraphItem> items)
        {
            _items = items;
        }

        public int Count => _items.Count;

        public ParagraphItem this[int index] => _items[index];

        /// <summary>Takes the item out of its paragraph.</summary>
        public void Remove(ParagraphItem entity)
        {
            entity.RemoveSelf();
            _items.Remove(entity);
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public abstract class ParagraphItem
    {
        internal ParagraphItem(WordDocument document, Run run)
        {
            Document = document;
            Run = run;
        }

        internal WordDocument Document { get; }

        internal Run Run { get; }

        public WParagraph OwnerParagraph => new WParagraph(Document, Run.Ancestors<Paragraph>().First());

        internal virtual void RemoveSelf()
        {
            Run.Remove();
        }

        internal static ParagraphItem For(WordDocument document, Run run)
        {
            if (WParagraph.CheckBoxRun(run) != null)
            {
                return new WCheckBox(document, run);
            }
            if (run.Elements<WDrawing>().Any() || run.Elements<Picture>().Any())
            {
                return new WPicture(document, run);
            }
            return new WTextRange(document, run);
        }
    }

    public class WTextRange : ParagraphItem
    {
        internal WTextRange(WordDocument document, Run run) : base(document, run)
        {
        }

        public string Text
        {
            get => string.Concat(Run.Elements<Text>().Select(t => t.Text));
            set
            {
                Run.RemoveAllChildren<Text>();
                Run.AppendChild(new Text(value ?? string.Empty) { Space = SpaceProcessingModeValues.Preserve });
            }
        }
    }

    public class WPicture : ParagraphItem
    {
        internal WPicture(WordDocument document, Run run) : base(document, run)
        {
        }

        /// <summary>The picture's description (alt text).</summary>
        public string AlternativeText
        {
            get => Run.Descendants<DW.DocProperties>().FirstOrDefault()?.Description?.Value
                   ?? Run.Descendants().FirstOrDefault(e => e.LocalName == "shape")?.GetAttributes().FirstOrDefault(a => a.LocalName == "alt").Value;
            // Only a DrawingML picture takes the new text here. For a VML picture, whose text the
            // getter reads from the shape, the setter changes nothing, whereas DocIO sets the
            // alternative text on any picture.
            set
            {
                var properties = Run.Descendants<DW.DocProperties>().FirstOrDefault();
                if (properties != null)
                {
                    properties.Description = value;
                }
            }
        }

        /// <summary>Puts another image in the picture's place, at the picture's size.</summary>
        public void LoadImage(Stream imageStream)
        {
            var data = new MemoryStream();
            imageStream.CopyTo(data);
            var id = Document.AddImage(Document.PartOf(Run), data.ToArray());
            foreach (var blip in Run.Descendants<A.Blip>())
            {
                blip.Embed = id;
            }
            foreach (var imageData in Run.Descendants<DocumentFormat.OpenXml.Vml.ImageData>())
            {
                imageData.RelationshipId = id;
            }
        }
    }

    public class WCheckBox : ParagraphItem
    {
        internal WCheckBox(WordDocument document, Run run) : base(document, run)
        {
        }

        public bool Checked
        {
            get
            {
                var box = Run.Descendants<CheckBox>().First();
                var state = box.GetFirstChild<Checked>() ?? (OpenXmlLeafElement)box.GetFirstChild<DefaultCheckBoxFormFieldState>();
                return state switch
                {
                    Checked c => c.Val?.Value ?? true,
                    DefaultCheckBoxFormFieldState d => d.Val?.Value ?? true,
                    _ => false
                };
            }
            set
            {
                var box = Run.Descendants<CheckBox>().First();
                box.RemoveAllChildren<Checked>();
                var state = box.GetFirstChild<DefaultCheckBoxFormFieldState>();
                if (state == null)
                {
                    box.AppendChild(new DefaultCheckBoxFormFieldState { Val = value });
                }
                else
                {
                    state.Val = value;
                }
            }
        }

        /// <summary>Removes the whole form field: its start, code and end runs.</summary>
        internal override void RemoveSelf()
        {
            var runs = new List<Run> { Run };
            foreach (var next in Run.ElementsAfter().OfType<Run>())
            {
                runs.Add(next);
                if (next.Elements<FieldChar>().Any(f => f.FieldCharType?.Value == FieldCharValues.End))
                {
                    break;
                }
            }
            runs.ForEach(r => r.Remove());
        }
    }
}
