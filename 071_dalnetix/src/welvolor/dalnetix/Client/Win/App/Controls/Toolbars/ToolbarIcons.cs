using Serilog;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars
{
    /// <summary>
    /// Image-name resolver for the toolbar. Looks a caller-side image name up in the shared
    /// icon dictionary, first by exact key and then by a case-insensitive match of the key.
    /// A failure while loading is logged and yields null.
    /// </summary>
    public static class ToolbarIcons
    {
        /// <summary>
        /// The shared resource dictionary that holds the Img.*/Ico.* keys.
        /// </summary>
        public const string IconsUri = "/dalnetix.Shared;component/Icons.xaml";

        /// <summary>
        /// Set last in the load block, so a load that throws leaves it null and the next call tries
        /// again.
        /// </summary>
        private static FrameworkElement _owner;
        private static Dictionary<string, string> _keys;

        /// <summary>The image (png or ico bitmap) for a caller-side name, or null.</summary>
        public static ImageSource Get(string imageName)
            => Find("Img.", imageName) as ImageSource;

        /// <summary>The vector geometry (the Ico.* companions) for a caller-side name, or null.</summary>
        public static Geometry GetGeometry(string imageName)
            => Find("Ico.", imageName) as Geometry;

        /// <summary>The identifier-safe base key a name maps to - the asset's own name, sans extension.</summary>
        public static string Key(string imageName)
            => Regex.Replace(Regex.Replace(Regex.Replace(imageName,
                   @"\.(png|gif|ico)$", "", RegexOptions.IgnoreCase),
                   @"[^A-Za-z0-9_]+", "_"), "_+", "_").Trim('_');

        /// <summary>
        /// The prefix separates the bitmap ("Img.") and geometry ("Ico.") variants of the same base
        /// key.
        /// </summary>
        private static object Find(string prefix, string imageName)
        {
            // Null or empty names resolve to nothing without touching the dictionary.
            if (string.IsNullOrEmpty(imageName))
                return null;

            try
            {
                if (_owner is null)
                {
                    // A parked FrameworkElement whose merged dictionary loads the icons once.
                    var dictionary = new ResourceDictionary
                    {
                        Source = new Uri(IconsUri, UriKind.Relative),
                    };
                    var owner = new FrameworkElement();
                    owner.Resources.MergedDictionaries.Add(dictionary);

                    // The keys, case-insensitive, for the fallback lookup.
                    _keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    // TryAdd keeps the first spelling when two keys differ only in case.
                    foreach (var key in dictionary.Keys)
                        if (key is string s)
                            _keys.TryAdd(s, s);
                    _owner = owner;
                }

                // For example "Paper Plane_16x16.PNG" becomes "Img.Paper_Plane_16x16": extension
                // dropped, runs of other characters turned into one underscore, edge underscores
                // trimmed.
                var wanted = prefix + Key(imageName);

                // Exact first, then the key as the dictionary spells it.
                return _owner.TryFindResource(wanted)
                    ?? (_keys.TryGetValue(wanted, out var fallback) ? _owner.TryFindResource(fallback) : null);
            }
            catch (Exception e)
            {
                // An icon is decoration - a broken dictionary must not take the window down.
                Log.Warning(e, "Icon {Image} could not be loaded", imageName);
                return null;
            }
        }

        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(ToolbarIcons));
    }
}
