// Stand-in for the font handling of Syncfusion.Pdf: PDFsharp asks this resolver for font files, which it
// finds through SkiaSharp's font manager (installed fonts) or takes from fonts registered by a renderer.
using System;
using System.Collections.Concurrent;
using System.IO;
using PdfSharp.Fonts;
using SkiaSharp;

namespace Syncfusion.Pdf
{
    /// <summary>
    /// Turns a family and style into a face name whose bytes are cached in Faces for GetFont, which
    /// PDFsharp calls with that name. Registered data comes first, with any asked bold or italic
    /// simulated; otherwise the family, each fallback in order, then SkiaSharp's default,
    /// simulating only what the match lacks.
    /// </summary>
    internal sealed class FontResolver : IFontResolver
    {
        private static readonly object Gate = new object();
        private static readonly string[] Fallbacks = { "Arial", "Liberation Sans", "DejaVu Sans", "Helvetica" };
        private static readonly ConcurrentDictionary<string, byte[]> Registered = new(StringComparer.OrdinalIgnoreCase);
        private static readonly ConcurrentDictionary<string, byte[]> Faces = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>Sets this resolver as PDFsharp's, once, before any font is used.</summary>
        internal static void EnsureInstalled()
        {
            lock (Gate)
            {
                if (GlobalFontSettings.FontResolver is not FontResolver)
                {
                    GlobalFontSettings.FontResolver = new FontResolver();
                }
            }
        }

        /// <summary>Font data to use for a family name that may not be installed.</summary>
        internal static void Register(string familyName, byte[] fontData)
        {
            Registered[familyName] = fontData;
        }

        /// <summary>True when the family is installed or registered.</summary>
        internal static bool IsAvailable(string familyName)
        {
            if (string.IsNullOrEmpty(familyName) || Registered.ContainsKey(familyName))
            {
                return true;
            }
            using var typeface = SKFontManager.Default.MatchFamily(familyName);
            return typeface != null && string.Equals(typeface.FamilyName, familyName, StringComparison.OrdinalIgnoreCase);
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            // Bold italic Arial gives "Arial|bi".
            var faceName = $"{familyName}|{(bold ? "b" : "")}{(italic ? "i" : "")}";
            if (Registered.TryGetValue(familyName, out var data))
            {
                Faces[faceName] = data;
                return new FontResolverInfo(faceName, bold, italic);
            }
            var style = new SKFontStyle(bold ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal, SKFontStyleWidth.Normal,
                italic ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
            SKTypeface typeface = Match(familyName, style);
            foreach (var fallback in Fallbacks)
            {
                typeface ??= Match(fallback, style);
            }
            typeface ??= SKTypeface.Default;
            using (typeface)
            using (var stream = typeface.OpenStream())
            {
                var bytes = new byte[stream.Length];
                stream.Read(bytes, bytes.Length);
                Faces[faceName] = bytes;
                return new FontResolverInfo(faceName, bold && !typeface.IsBold, italic && !typeface.IsItalic);
            }
        }

        public byte[] GetFont(string faceName) => Faces.TryGetValue(faceName, out var data) ? data : null;

        private static SKTypeface Match(string familyName, SKFontStyle style)
        {
            var typeface = SKFontManager.Default.MatchFamily(familyName, style);
            if (typeface != null && string.Equals(typeface.FamilyName, familyName, StringComparison.OrdinalIgnoreCase))
            {
                return typeface;
            }
            typeface?.Dispose();
            return null;
        }
    }
}
