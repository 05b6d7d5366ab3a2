// Stand-in for Syncfusion.DocIO.DLS.WordDocument (Syncfusion Essential DocIO): a Word (docx) package held in
// memory and changed through the Open XML SDK; text is found and replaced across the runs of each paragraph.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Syncfusion.DocIO.DLS
{
    public class WordDocument : IDisposable
    {
        private WordprocessingDocument _package;

        /// <summary>Reads a docx package; a binary .doc can't be read.</summary>
        public WordDocument(Stream stream, FormatType type)
        {
            // The type argument is not read: the stream is always opened as a docx package. DocIO
            // instead loads the document in the FormatType given.
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            buffer.Position = 0;
            _package = WordprocessingDocument.Open(buffer, true);
            MailMerge = new MailMerge(this);
            Background = new Background(this);
            CustomDocumentProperties = new CustomDocumentProperties(this);
        }

        internal MainDocumentPart Main => _package.MainDocumentPart;

        internal Body BodyElement => Main.Document.Body;

        public WSectionCollection Sections => new WSectionCollection(this);

        public MailMerge MailMerge { get; }

        public FontSettings FontSettings { get; } = new FontSettings();

        public Background Background { get; }

        public CustomDocumentProperties CustomDocumentProperties { get; }

        /// <summary>Every match of the pattern in the paragraphs of the body, headers and footers; null when none.</summary>
        public TextSelection[] FindAll(Regex pattern)
        {
            var found = new List<TextSelection>();
            foreach (var paragraph in AllParagraphs())
            {
                var text = TextMap.Build(paragraph).Text;
                foreach (Match match in pattern.Matches(text))
                {
                    if (match.Length > 0)
                    {
                        found.Add(new TextSelection(this, paragraph, match.Index, match.Value));
                    }
                }
            }
            return found.Count == 0 ? null : found.ToArray();
        }

        public TextSelection[] FindAll(string given, bool caseSensitive, bool wholeWord) =>
            FindAll(TextMap.Pattern(given, caseSensitive, wholeWord));

        /// <summary>Replaces the text everywhere; returns how many times.</summary>
        public int Replace(string given, string replace, bool caseSensitive, bool wholeWord)
        {
            if (string.IsNullOrEmpty(given))
            {
                return 0;
            }
            var pattern = TextMap.Pattern(given, caseSensitive, wholeWord);
            return AllParagraphs().ToList().Sum(p => TextMap.Replace(p, pattern, replace ?? string.Empty));
        }

        /// <summary>Marks the fields to be worked out again when the document is next opened in Word.</summary>
        public void UpdateDocumentFields()
        {
            // No field result is computed here; only the update-on-open setting is written.
            // DocIO's UpdateDocumentFields works out the field results at once.
            var settingsPart = Main.DocumentSettingsPart ?? Main.AddNewPart<DocumentSettingsPart>();
            settingsPart.Settings ??= new Settings();
            settingsPart.Settings.RemoveAllChildren<UpdateFieldsOnOpen>();
            settingsPart.Settings.PrependChild(new UpdateFieldsOnOpen { Val = true });
        }

        /// <summary>Writes the document as a docx package, whatever the format asked.</summary>
        public void Save(Stream stream, FormatType formatType)
        {
            var buffer = new MemoryStream();
            using (_package.Clone(buffer))
            {
            }
            var bytes = buffer.ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            _package?.Dispose();
            _package = null;
        }

        internal IEnumerable<Paragraph> AllParagraphs()
        {
            var roots = new List<OpenXmlElement> { BodyElement };
            roots.AddRange(Main.HeaderParts.Select(h => (OpenXmlElement)h.Header));
            roots.AddRange(Main.FooterParts.Select(f => (OpenXmlElement)f.Footer));
            return roots.Where(r => r != null).SelectMany(r => r.Descendants<Paragraph>());
        }

        /// <summary>The package part (body, header or footer) that holds the element.</summary>
        internal OpenXmlPart PartOf(OpenXmlElement element)
        {
            var root = element.Ancestors().LastOrDefault() ?? element;
            foreach (var header in Main.HeaderParts)
            {
                if (ReferenceEquals(header.Header, root))
                {
                    return header;
                }
            }
            foreach (var footer in Main.FooterParts)
            {
                if (ReferenceEquals(footer.Footer, root))
                {
                    return footer;
                }
            }
            return Main;
        }

        /// <summary>Adds the picture to the part and returns its relationship id.</summary>
        internal string AddImage(OpenXmlPart part, byte[] data)
        {
            var type = data.Length > 3 && data[0] == 0x89 && data[1] == 'P' ? ImagePartType.Png
                : data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8 ? ImagePartType.Jpeg
                : data.Length > 2 && data[0] == 'G' && data[1] == 'I' ? ImagePartType.Gif
                : ImagePartType.Bmp;
            ImagePart image = part switch
            {
                HeaderPart header => header.AddImagePart(type),
                FooterPart footer => footer.AddImagePart(type),
                _ => Main.AddImagePart(type)
            };
            image.FeedData(new MemoryStream(data));
            return part.GetIdOfPart(image);
        }
    }

    public class WSectionCollection : System.Collections.IEnumerable
    {
        private readonly List<WSection> _sections = new List<WSection>();

        internal WSectionCollection(WordDocument document)
        {
            var blocks = new List<OpenXmlElement>();
            foreach (var element in document.BodyElement.ChildElements)
            {
                if (element is SectionProperties last)
                {
                    _sections.Add(new WSection(document, blocks, last));
                    blocks = new List<OpenXmlElement>();
                    continue;
                }
                blocks.Add(element);
                var sectionBreak = (element as Paragraph)?.ParagraphProperties?.SectionProperties;
                if (sectionBreak != null)
                {
                    _sections.Add(new WSection(document, blocks, sectionBreak));
                    blocks = new List<OpenXmlElement>();
                }
            }
            if (blocks.Count > 0 || _sections.Count == 0)
            {
                _sections.Add(new WSection(document, blocks, null));
            }
        }

        public WSection this[int index] => _sections[index];

        public int Count => _sections.Count;

        public System.Collections.IEnumerator GetEnumerator() => _sections.GetEnumerator();
    }

    public class WSection
    {
        private readonly WordDocument _document;
        private readonly List<OpenXmlElement> _blocks;
        private readonly SectionProperties _properties;

        internal WSection(WordDocument document, List<OpenXmlElement> blocks, SectionProperties properties)
        {
            _document = document;
            _blocks = blocks;
            _properties = properties;
            Body = new WTextBody(document, () => _blocks.OfType<Paragraph>());
            HeadersFooters = new WHeadersFooters(document, properties);
        }

        public WTextBody Body { get; }

        public WHeadersFooters HeadersFooters { get; }

        /// <summary>A new empty paragraph at the end of this section.</summary>
        public WParagraph AddParagraph()
        {
            var paragraph = new Paragraph();
            var last = _blocks.LastOrDefault();
            if (last is Paragraph { ParagraphProperties.SectionProperties: not null })
            {
                last.InsertBeforeSelf(paragraph);
            }
            else if (last != null)
            {
                last.InsertAfterSelf(paragraph);
            }
            else if (_properties != null && _properties.Parent == _document.BodyElement)
            {
                _properties.InsertBeforeSelf(paragraph);
            }
            else
            {
                _document.BodyElement.AppendChild(paragraph);
            }
            _blocks.Add(paragraph);
            return new WParagraph(_document, paragraph);
        }
    }

    public class WTextBody
    {
        private readonly WordDocument _document;
        private readonly Func<IEnumerable<Paragraph>> _paragraphs;

        internal WTextBody(WordDocument document, Func<IEnumerable<Paragraph>> paragraphs)
        {
            _document = document;
            _paragraphs = paragraphs;
        }

        /// <summary>The paragraphs at the top level of the body, not those inside tables.</summary>
        public WParagraphCollection Paragraphs => new WParagraphCollection(_paragraphs().Select(p => new WParagraph(_document, p)).ToList());
    }

    public class WParagraphCollection : System.Collections.IEnumerable
    {
        private readonly List<WParagraph> _paragraphs;

        internal WParagraphCollection(List<WParagraph> paragraphs)
        {
            _paragraphs = paragraphs;
        }

        public WParagraph this[int index] => _paragraphs[index];

        public int Count => _paragraphs.Count;

        public System.Collections.IEnumerator GetEnumerator() => _paragraphs.GetEnumerator();
    }

    public class WHeadersFooters
    {
        internal WHeadersFooters(WordDocument document, SectionProperties properties)
        {
            var reference = properties?.Elements<HeaderReference>().OrderBy(r => r.Type?.Value == HeaderFooterValues.Default ? 0 : 1).FirstOrDefault();
            var header = reference?.Id?.Value == null ? null : (document.Main.GetPartById(reference.Id.Value) as HeaderPart)?.Header;
            Header = new WTextBody(document, () => header?.Elements<Paragraph>() ?? Enumerable.Empty<Paragraph>());
        }

        /// <summary>The section's default header.</summary>
        public WTextBody Header { get; }
    }
}
