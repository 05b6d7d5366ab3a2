// Stand-in for the HTML import of Syncfusion DocIO (WParagraph.AppendHTML): HtmlAgilityPack reads the HTML, and
// its text goes into Word runs and paragraphs with bold, italic, underline, line breaks and list bullets.
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using HtmlAgilityPack;

namespace Syncfusion.DocIO.DLS
{
    internal static class HtmlImport
    {
        private static readonly string[] Blocks = { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "tr", "table", "ul", "ol", "blockquote" };

        internal static void Append(WParagraph paragraph, string html)
        {
            var page = new HtmlDocument();
            page.LoadHtml(html ?? string.Empty);
            var current = paragraph.Element;
            Walk(page.DocumentNode, ref current, new RunProperties());
        }

        private static void Walk(HtmlNode node, ref Paragraph current, RunProperties format)
        {
            foreach (var child in node.ChildNodes)
            {
                if (child.NodeType == HtmlNodeType.Text)
                {
                    var text = HtmlEntity.DeEntitize(child.InnerText).Replace("\r", "").Replace("\n", " ");
                    if (text.Trim().Length > 0 || current.Elements<Run>().Any())
                    {
                        current.AppendChild(new Run((RunProperties)format.CloneNode(true), new Text(text) { Space = SpaceProcessingModeValues.Preserve }));
                    }
                    continue;
                }
                if (child.NodeType != HtmlNodeType.Element)
                {
                    continue;
                }
                var name = child.Name.ToLowerInvariant();
                if (name is "script" or "style" or "head")
                {
                    continue;
                }
                if (name == "br")
                {
                    current.AppendChild(new Run(new Break()));
                    continue;
                }
                var inner = (RunProperties)format.CloneNode(true);
                if (name is "b" or "strong" or "h1" or "h2" or "h3" or "h4" or "h5" or "h6" or "th")
                {
                    inner.Bold ??= new Bold();
                }
                if (name is "i" or "em")
                {
                    inner.Italic ??= new Italic();
                }
                if (name == "u")
                {
                    inner.Underline ??= new Underline { Val = UnderlineValues.Single };
                }
                if (Blocks.Contains(name))
                {
                    if (current.Elements<Run>().Any())
                    {
                        var next = new Paragraph();
                        current.InsertAfterSelf(next);
                        current = next;
                    }
                    // A list item only gets a typed "• " at the start of a plain paragraph here,
                    // whereas DocIO's HTML import gives list items real Word list formatting.
                    if (name == "li")
                    {
                        current.AppendChild(new Run(new Text("• ") { Space = SpaceProcessingModeValues.Preserve }));
                    }
                }
                // Table cells only become tab-separated text in ordinary paragraphs here, whereas
                // DocIO's HTML import builds Word tables from HTML tables.
                if (name is "td" or "th" && child.PreviousSibling != null && current.Elements<Run>().Any())
                {
                    current.AppendChild(new Run(new TabChar()));
                }
                Walk(child, ref current, inner);
            }
        }
    }
}
