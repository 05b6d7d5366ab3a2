/*
 * Converts an Xhtml fragment into an Rtf document in one forward pass with XmlReader. Each opening
 * element derives a Format from its parent's, and that Format stays on a stack until the element's
 * end tag. Each text node is written as its own Rtf group carrying the full current format. Fonts
 * and colours met in style attributes are collected into lists while the body is built, so the
 * header with the font and colour tables is put together only afterwards and placed in front of
 * the body. Problems are gathered in Errors rather than thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Seltevan.Common.WinForms.Controls.RtfHtmlTextBox
{
	/// <summary>
	/// Translates the subset of Xhtml the RtfHtmlTextBox shows into an Rtf document: the blocks p and
	/// div, br, b/strong, i/em, u, span, and the style properties font-size (pt), font-family,
	/// font-weight, font-style, text-decoration and color (#rrggbb). Other elements keep their text
	/// and are reported in Errors, as is Xhtml that is not well formed (the text before the fault is
	/// kept).
	/// </summary>
	public class XmlTranslator
	{
		private const string DefaultFont = "Microsoft Sans Serif";
		/// <summary>
		/// Rtf \fs counts half-points, so 16 is 8 pt; this is the size of the root format and of
		/// the document header.
		/// </summary>
		private const int DefaultHalfPoints = 16;

		private readonly string xhtml;
		private readonly ArrayList errors = new ArrayList();
		/// <summary>
		/// The default font sits at index 0, matching \deff0 and \f0 in the header; fonts from
		/// styles are only appended, so the indexes formats hold stay valid.
		/// </summary>
		private readonly List<string> fonts = new List<string> { DefaultFont };
		/// <summary>
		/// Holds only colours taken from styles; the automatic colour, written as the empty first
		/// table entry, is not in this list.
		/// </summary>
		private readonly List<string> colors = new List<string>();

		private class Format
		{
			public bool Bold;
			public bool Italic;
			public bool Underline;
			public int Font;
			public int HalfPoints = DefaultHalfPoints;
			public int Color;
			/// <summary>
			/// Set for a p or div, whose end adds a paragraph mark.
			/// </summary>
			public bool Block;

			public Format Copy()
			{
				Format copy = (Format)MemberwiseClone();
				// Block is not inherited, so only the p or div itself ends a paragraph, not each
				// span inside it.
				copy.Block = false;
				return copy;
			}
		}

		public XmlTranslator(string xhtml)
		{
			this.xhtml = xhtml ?? "";
		}

		/// <summary>
		/// Errors met while translating, as text.
		/// </summary>
		public ArrayList Errors
		{
			get { return errors; }
		}

		public StringBuilder ToRtfDocument()
		{
			StringBuilder body = new StringBuilder();
			Stack<Format> formats = new Stack<Format>();
			// The root format is never popped and gives the defaults for text outside any element.
			formats.Push(new Format());
			XmlReaderSettings settings = new XmlReaderSettings
			{
				ConformanceLevel = ConformanceLevel.Fragment,
				DtdProcessing = DtdProcessing.Ignore,
				IgnoreComments = true,
				IgnoreProcessingInstructions = true
			};
			try
			{
				using (XmlReader reader = XmlReader.Create(new StringReader(xhtml), settings))
				{
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element:
								bool empty = reader.IsEmptyElement;
								Format format = Open(reader, formats.Peek(), body);
								// An empty element such as <p/> has no end-element node, so its
								// format is not pushed; a block adds its paragraph mark at once
								// instead.
								if (!empty)
									formats.Push(format);
								else if (format.Block)
									body.Append(@"\par ");
								break;
							case XmlNodeType.EndElement:
								// Popping restores the parent's format for the text that follows
								// the element.
								if (formats.Count > 1 && formats.Pop().Block)
									body.Append(@"\par ");
								break;
							case XmlNodeType.Text:
							case XmlNodeType.CDATA:
							// Whitespace between tags is written too, with its line breaks turned
							// into spaces.
							case XmlNodeType.Whitespace:
							case XmlNodeType.SignificantWhitespace:
								AppendText(body, formats.Peek(), reader.Value);
								break;
						}
					}
				}
			}
			catch (XmlException e)
			{
				// The reader stops at the first fault; the body built up to that point is still
				// wrapped in a full document below.
				errors.Add(e.Message);
			}

			StringBuilder document = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl");
			for (int i = 0; i < fonts.Count; i++)
				document.Append(@"{\f").Append(i).Append(@"\fnil ").Append(Escape(fonts[i])).Append(";}");
			// The leading semicolon is the empty first entry, the automatic colour that a Color of
			// 0 stands for.
			document.Append(@"}{\colortbl ;");
			foreach (string color in colors)
				document.Append(color).Append(';');
			document.Append(@"}\f0\fs").Append(DefaultHalfPoints).Append(' ');
			return document.Append(body).Append('}');
		}

		private Format Open(XmlReader reader, Format parent, StringBuilder body)
		{
			// The copy carries bold, italic, underline, font, size and colour down from the
			// parent, so nested tags add to what encloses them.
			Format format = parent.Copy();
			switch (reader.LocalName.ToLowerInvariant())
			{
				case "br":
					body.Append(@"\line ");
					break;
				case "p":
				case "div":
					format.Block = true;
					break;
				case "b":
				case "strong":
					format.Bold = true;
					break;
				case "i":
				case "em":
					format.Italic = true;
					break;
				case "u":
					format.Underline = true;
					break;
				case "span":
				case "html":
				case "body":
					break;
				default:
					// Unknown elements are reported but not dropped: their text is written with
					// the parent's format, and their style attribute still applies.
					errors.Add("Unsupported element <" + reader.LocalName + ">");
					break;
			}
			// Style is applied after the tag's own effect, so a <b> with font-weight: normal ends
			// up not bold.
			string style = reader.GetAttribute("style");
			if (style != null)
				ApplyStyle(format, style);
			return format;
		}

		private void ApplyStyle(Format format, string style)
		{
			foreach (string declaration in style.Split(';'))
			{
				// Declarations without a colon are skipped, and unknown property names fall
				// through the switch silently, unlike unsupported elements.
				int colon = declaration.IndexOf(':');
				if (colon < 0)
					continue;
				string name = declaration.Substring(0, colon).Trim().ToLowerInvariant();
				string value = declaration.Substring(colon + 1).Trim();
				switch (name)
				{
					case "font-size":
						// Only pt sizes are read: 10.5pt gives 21 half-points, while px or em
						// values go to Errors and keep the inherited size.
						if (value.EndsWith("pt", StringComparison.OrdinalIgnoreCase)
							&& double.TryParse(value.Substring(0, value.Length - 2), NumberStyles.Float, CultureInfo.InvariantCulture, out double points))
							format.HalfPoints = (int)Math.Round(points * 2);
						else
							errors.Add("Unsupported font-size '" + value + "'");
						break;
					case "font-family":
						// Only the first family of a list is used, with its quotes removed: "'My
						// Font', serif" gives My Font.
						string family = value.Split(',')[0].Trim().Trim('\'', '"');
						// Names are compared ignoring case, so two spellings that differ only in
						// case share one table entry.
						int index = fonts.FindIndex(f => string.Equals(f, family, StringComparison.OrdinalIgnoreCase));
						if (index < 0)
						{
							fonts.Add(family);
							index = fonts.Count - 1;
						}
						format.Font = index;
						break;
					case "font-weight":
						// Only bold and 700 count; any other weight, 600 included, turns bold off,
						// even when it was inherited.
						format.Bold = value.Equals("bold", StringComparison.OrdinalIgnoreCase) || value == "700";
						break;
					case "font-style":
						format.Italic = value.Equals("italic", StringComparison.OrdinalIgnoreCase);
						break;
					case "text-decoration":
						format.Underline = value.Equals("underline", StringComparison.OrdinalIgnoreCase);
						break;
					case "color":
						// Only six-digit #rrggbb is read, so #f00 or rgb(...) go to Errors and
						// keep the inherited colour.
						if (value.Length == 7 && value[0] == '#'
							&& int.TryParse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int rgb))
						{
							// #FF8000 becomes \red255\green128\blue0, and a colour used again
							// reuses its existing entry.
							string color = @"\red" + ((rgb >> 16) & 0xFF) + @"\green" + ((rgb >> 8) & 0xFF) + @"\blue" + (rgb & 0xFF);
							int colorIndex = colors.IndexOf(color);
							if (colorIndex < 0)
							{
								colors.Add(color);
								colorIndex = colors.Count - 1;
							}
							// index 0 of the colour table is the automatic colour
							format.Color = colorIndex + 1;
						}
						else
							errors.Add("Unsupported color '" + value + "'");
						break;
				}
			}
		}

		private static void AppendText(StringBuilder body, Format format, string text)
		{
			// Line breaks in the source are layout only, as in a browser: br makes a line.
			text = text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
			// Text of only line breaks has already become spaces, so only truly empty text is
			// skipped.
			if (text.Length == 0)
				return;
			// Each run is its own group carrying its full format, so nothing leaks into the next
			// run and closing tags need no reset codes.
			body.Append(@"{\f").Append(format.Font).Append(@"\fs").Append(format.HalfPoints);
			if (format.Bold) body.Append(@"\b");
			if (format.Italic) body.Append(@"\i");
			if (format.Underline) body.Append(@"\ul");
			if (format.Color > 0) body.Append(@"\cf").Append(format.Color);
			body.Append(' ').Append(Escape(text)).Append('}');
		}

		private static string Escape(string text)
		{
			StringBuilder escaped = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				// Backslash and braces are Rtf syntax, so each is escaped with a backslash.
				if (c == '\\' || c == '{' || c == '}')
					escaped.Append('\\').Append(c);
				else if (c == '\u00A0')
					escaped.Append(@"\~");
				else if (c > 127)
					escaped.Append(@"\u").Append((int)(short)c).Append('?');
				else
					escaped.Append(c);
			}
			return escaped.ToString();
		}
	}
}
