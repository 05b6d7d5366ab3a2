// Stand-in for the text search of Syncfusion DocIO: a paragraph's text is the text of its runs put together, so
// a placeholder that Word split over several runs is still found and replaced.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Syncfusion.DocIO.DLS
{
    internal sealed class TextMap
    {
        private TextMap(string text, List<(Text Element, int Start)> pieces)
        {
            Text = text;
            Pieces = pieces;
        }

        internal string Text { get; }

        internal List<(Text Element, int Start)> Pieces { get; }

        /// <summary>The runs of the paragraph itself, not those of paragraphs nested in it (text boxes).</summary>
        internal static IEnumerable<Run> Runs(Paragraph paragraph) =>
            paragraph.Descendants<Run>().Where(r => ReferenceEquals(r.Ancestors<Paragraph>().FirstOrDefault(), paragraph));

        internal static TextMap Build(Paragraph paragraph)
        {
            var pieces = new List<(Text, int)>();
            var text = new System.Text.StringBuilder();
            foreach (var run in Runs(paragraph))
            {
                foreach (var t in run.Elements<Text>())
                {
                    pieces.Add((t, text.Length));
                    text.Append(t.Text);
                }
            }
            return new TextMap(text.ToString(), pieces);
        }

        internal static Regex Pattern(string given, bool caseSensitive, bool wholeWord)
        {
            var pattern = Regex.Escape(given);
            if (wholeWord)
            {
                pattern = @"(?<![\w])" + pattern + @"(?![\w])";
            }
            return new Regex(pattern, caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
        }

        /// <summary>Replaces every match in the paragraph; a new line in the replacement becomes a line break.</summary>
        internal static int Replace(Paragraph paragraph, Regex pattern, string replacement)
        {
            var map = Build(paragraph);
            var matches = pattern.Matches(map.Text).Cast<Match>().Where(m => m.Length > 0).ToList();
            for (var i = matches.Count - 1; i >= 0; i--)
            {
                map.ReplaceSpan(matches[i].Index, matches[i].Length, replacement);
            }
            if (matches.Count > 0 && replacement.Contains('\n'))
            {
                foreach (var t in Runs(paragraph).SelectMany(r => r.Elements<Text>()).Where(t => t.Text.Contains('\n')).ToList())
                {
                    SplitLines(t);
                }
            }
            return matches.Count;
        }

        internal void ReplaceSpan(int start, int length, string replacement)
        {
            var end = start + length;
            var first = true;
            foreach (var (element, pieceStart) in Pieces)
            {
                var pieceEnd = pieceStart + element.Text.Length;
                if (pieceEnd <= start || pieceStart >= end)
                {
                    continue;
                }
                var from = Math.Max(start, pieceStart) - pieceStart;
                var to = Math.Min(end, pieceEnd) - pieceStart;
                var text = element.Text;
                element.Text = text.Substring(0, from) + (first ? replacement : "") + text.Substring(to);
                element.Space = SpaceProcessingModeValues.Preserve;
                first = false;
            }
        }

        /// <summary>Makes the span the whole text of runs of its own; returns the first of them.</summary>
        internal static Run Isolate(Paragraph paragraph, int start, int length)
        {
            SplitAt(paragraph, start);
            SplitAt(paragraph, start + length);
            var map = Build(paragraph);
            var covered = map.Pieces
                .Where(p => p.Start >= start && p.Start + p.Element.Text.Length <= start + length && p.Element.Text.Length > 0)
                .Select(p => p.Element).ToList();
            if (covered.Count == 0)
            {
                return null;
            }
            var run = (Run)covered[0].Parent;
            covered[0].Text = string.Concat(covered.Select(t => t.Text));
            covered[0].Space = SpaceProcessingModeValues.Preserve;
            foreach (var t in covered.Skip(1))
            {
                var owner = t.Parent;
                t.Remove();
                if (owner != null && !owner.Elements().Any(e => e is not RunProperties))
                {
                    owner.Remove();
                }
            }
            return run;
        }

        /// <summary>Puts a run boundary at the text position.</summary>
        private static void SplitAt(Paragraph paragraph, int position)
        {
            foreach (var (element, pieceStart) in Build(paragraph).Pieces)
            {
                var local = position - pieceStart;
                if (local <= 0 || local >= element.Text.Length)
                {
                    continue;
                }
                var run = (Run)element.Parent;
                var tail = new Run();
                if (run.RunProperties != null)
                {
                    tail.AppendChild(run.RunProperties.CloneNode(true));
                }
                tail.AppendChild(new Text(element.Text.Substring(local)) { Space = SpaceProcessingModeValues.Preserve });
                foreach (var sibling in element.ElementsAfter().ToList())
                {
                    sibling.Remove();
                    tail.AppendChild(sibling);
                }
                element.Text = element.Text.Substring(0, local);
                element.Space = SpaceProcessingModeValues.Preserve;
                run.InsertAfterSelf(tail);
                return;
            }
        }

        private static void SplitLines(Text text)
        {
            var lines = text.Text.Replace("\r\n", "\n").Split('\n');
            text.Text = lines[0];
            text.Space = SpaceProcessingModeValues.Preserve;
            OpenXmlElement after = text;
            foreach (var line in lines.Skip(1))
            {
                var lineBreak = new Break();
                after.InsertAfterSelf(lineBreak);
                var next = new Text(line) { Space = SpaceProcessingModeValues.Preserve };
                lineBreak.InsertAfterSelf(next);
                after = next;
            }
        }
    }

    public class TextSelection
    {
        private readonly WordDocument _document;
        private readonly Paragraph _paragraph;
        private readonly int _start;

        internal TextSelection(WordDocument document, Paragraph paragraph, int start, string selectedText)
        {
            _document = document;
            _paragraph = paragraph;
            _start = start;
            SelectedText = selectedText;
        }

        public string SelectedText { get; }

        /// <summary>The runs that hold the selected text, which is first put in runs of its own.</summary>
        public WTextRange[] GetRanges()
        {
            // DocIO's GetRanges returns one text range for each differently formatted piece of the
            // selection. This stub first merges the whole selection into one run that keeps the
            // first piece's format, so it returns at most one range.
            var range = GetAsOneRange();
            return range == null ? Array.Empty<WTextRange>() : new[] { range };
        }

        /// <summary>The selected text as one run, with the format of its first part.</summary>
        public WTextRange GetAsOneRange()
        {
            var text = TextMap.Build(_paragraph).Text;
            var start = _start + SelectedText.Length <= text.Length && string.CompareOrdinal(text, _start, SelectedText, 0, SelectedText.Length) == 0
                ? _start
                : text.IndexOf(SelectedText, StringComparison.Ordinal);
            if (start < 0)
            {
                return null;
            }
            var run = TextMap.Isolate(_paragraph, start, SelectedText.Length);
            return run == null ? null : new WTextRange(_document, run);
        }
    }
}
