/*
 * Resolves DocIO font substitution requests in three tiers: a .ttf file shipped under the
 * application's Fonts folder, then an installed metrically compatible family for a few known
 * fonts, and finally Arial. Font file bytes are cached per path in a process-wide dictionary that
 * also remembers misses, so the disk is normally checked once per font name. The Arial fallback
 * warning is logged only the first time each original font name reaches that tier.
 * OnSubstituteFont is the handler that SyncfusionRenderer attaches to a document's
 * FontSettings.SubstituteFont event.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using Syncfusion.DocIO.DLS;
using Serilog;
using SkiaSharp;

namespace Dalnetix.Tools.Service.Templates
{
    public static class DocIOFontSubstitution
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(DocIOFontSubstitution));

        /// <summary>
        /// A replacement is used only if its target family also appears in InstalledFamilies;
        /// otherwise the font drops through to the Arial tier.
        /// </summary>
        private static readonly Dictionary<string, string> MetricCompatibleFonts = new(StringComparer.OrdinalIgnoreCase)
        {
            { "Calibri", "Carlito" },
            { "Cambria", "Caladea" }
        };
        /// <summary>
        /// The installed family list is read from Skia once, on first access, and compared
        /// case-insensitively.
        /// </summary>
        private static readonly Lazy<HashSet<string>> InstalledFamilies =
            new(() => new HashSet<string>(SKFontManager.Default.GetFontFamilies(), StringComparer.OrdinalIgnoreCase));
        private static readonly ConcurrentDictionary<string, byte[]> FontFiles = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Used as a set: TryAdd returns true only for the first caller with a given name, which
        /// limits the warning to one per font.
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> ReportedFonts = new(StringComparer.OrdinalIgnoreCase);

        public static void OnSubstituteFont(object sender, SubstituteFontEventArgs args)
        {
            // 1) font file bundled in ./Fonts (catches e.g. Palatino Linotype)
            var file = LoadFontFile(args.OriginalFontName);
            if (file != null)
            {
                // Each event gets its own read-only stream over the shared cached array, so every
                // consumer has an independent position and none can write into the cache.
                args.AlternateFontStream = new MemoryStream(file, writable: false);
                return;
            }
            // 2) metrically compatible open-source substitute installed in the container
            if (MetricCompatibleFonts.TryGetValue(args.OriginalFontName, out var compatible) &&
                InstalledFamilies.Value.Contains(compatible))
            {
                args.AlternateFontName = compatible;
                return;
            }
            // 3) nothing available -> Arial fallback
            if (ReportedFonts.TryAdd(args.OriginalFontName, true))
                Log.Warning("Font {OriginalFontName} is not installed and no substitute exists, falling back to Arial",
                    args.OriginalFontName);
            args.AlternateFontName = "Arial";
        }

        private static byte[] LoadFontFile(string fontName)
        {
            // For example, "Palatino Linotype" maps to "<base>/Fonts/Palatino Linotype.ttf"; the
            // font name is used unchanged as the file name.
            var path = Path.Combine(AppContext.BaseDirectory, "Fonts", fontName + ".ttf");
            // A null result for a missing file is cached as well, so a later request for the same
            // font skips File.Exists and goes straight to the next tier.
            return FontFiles.GetOrAdd(path, p =>
            {
                if (!File.Exists(p)) return null;
                Log.Information("Font {OriginalFontName} is not installed, substituting font file {FontFile}", fontName, p);
                return File.ReadAllBytes(p);
            });
        }
    }
}
