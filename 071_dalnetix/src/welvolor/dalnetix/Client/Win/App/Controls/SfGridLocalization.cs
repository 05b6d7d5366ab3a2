/*
 * Lookup runs GetString, then Translate, then the package's own resources. Translate returns null
 * for English, and otherwise tries in turn an "SfGrid_" override, SelectAll, the shared-strings
 * map and the UltraWinGrid map. A null from Translate, or an exception while reading translations,
 * falls through to the package's text. Register installs one instance on the grid's static
 * resource accessor; the class does nothing until then.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using dalnetix.Client.Win.SharedStrings.Ig;
using Seltevan.Common.Utils;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.Windows.Shared;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    /// <summary>
    /// Points the Syncfusion grid's built-in message resources at the application translations,
    /// with the package's own resources as fallback.
    /// </summary>
    internal sealed class SfGridLocalization : ResourceManager
    {
        /// <summary>
        /// Prepended to a grid resource name, so "Cancel" is looked up as "SfGrid_Cancel".
        /// </summary>
        private const string OwnKeyPrefix = "SfGrid_";

        // grid resource names -> keys of the application's shared translations
        private static readonly Dictionary<string, string> StringsKeys = new Dictionary<string, string>
        {
            ["OK"] = "cmdOk",
            ["Cancel"] = "cmdCancel",
            ["Close"] = "cmdClose",
            ["ClearFilter"] = "deleteFilter",
            ["Search"] = "panSearch",
            ["GroupDropAreaText"] = "GridGroupByBoxPrompt"
        };

        // grid resource names -> resource names of the UltraWinGrid translations
        private static readonly Dictionary<string, string> UltraWinGridKeys = new Dictionary<string, string>
        {
            ["AND"] = "RowFilterLogicalOperator_And",
            ["OR"] = "RowFilterLogicalOperator_Or",
            ["Blanks"] = "RowFilterDialogBlanksItem",
            ["Empty"] = "RowFilterDropDownBlanksItem",
            ["NotEmpty"] = "RowFilterDropDownNonBlanksItem",
            ["Equalss"] = "RowFilterDropDownEquals",
            ["NotEquals"] = "RowFilterDropDownNotEquals",
            ["LessThan"] = "RowFilterDropDownLessThan",
            ["LessThanorEqual"] = "RowFilterDropDownLessThanOrEqualTo",
            ["GreaterThan"] = "RowFilterDropDownGreaterThan",
            ["GreaterThanorEqual"] = "RowFilterDropDownGreaterThanOrEqualTo",
            ["BeginsWith"] = "RowFilterDropDown_Operator_StartsWith",
            ["NotBeginsWith"] = "RowFilterDropDown_Operator_DoesNotStartWith",
            ["EndsWith"] = "RowFilterDropDown_Operator_EndsWith",
            ["NotEndsWith"] = "RowFilterDropDown_Operator_DoesNotEndWith",
            ["Contains"] = "RowFilterDropDown_Operator_Contains",
            ["NotContains"] = "RowFilterDropDown_Operator_DoesNotContain",
            ["AdvancedFiltersButtonText"] = "FilterDialogTitle"
        };

        /// <summary>
        /// The package's built-in resources, used whenever Translate returns null.
        /// </summary>
        private readonly ResourceManager _syncfusion = new ResourceManager("Syncfusion.UI.Xaml.Grid.Resources.Syncfusion.SfGrid.Wpf", typeof(SfDataGrid).Assembly);
        /// <summary>
        /// Read per culture by the UltraWinGrid method below.
        /// </summary>
        private readonly ResourceManager _ultraWinGrid = new ResourceManager(typeof(UltraWinGrid));

        /// <summary>
        /// Read and set only under Lock, so concurrent Register calls install a single instance.
        /// </summary>
        private static bool _registered;
        private static readonly object Lock = new object();

        public SfGridLocalization() { }

        public static void Register()
        {
            lock (Lock)
            {
                if (_registered)
                {
                    return;
                }
                // Replaces the resources for all grids in the process, including ones already
                // created.
                GridLocalizationResourceAccessor.Instance.Resources = new SfGridLocalization();
                _registered = true;
            }
        }

        public override string GetString(string name)
        {
            // Null culture is resolved to the current UI culture in the overload below.
            return GetString(name, null);
        }

        public override string GetString(string name, CultureInfo culture)
        {
            if (culture == null)
            {
                culture = CultureInfo.CurrentUICulture;
            }
            return Translate(name, culture) ?? _syncfusion.GetString(name, culture);
        }

        public override object GetObject(string name, CultureInfo culture)
        {
            // Every resource object is answered with a string, or null when no string is found.
            return GetString(name, culture);
        }

        private string Translate(string name, CultureInfo culture)
        {
            // "en-US" and "en-GB" both give "en" and go straight to the package's English.
            if (string.IsNullOrEmpty(name) || culture.TwoLetterISOLanguageName == "en")
            {
                return null; // English is the language the package carries
            }
            try
            {
                // a value under the reserved prefix overrides all the mapped keys below
                string own = SharedStringsHelper.Text(OwnKeyPrefix + name, culture, true);
                if (own != null)
                {
                    return own;
                }
                if (name == "SelectAll")
                {
                    // Enclose turns a text T into "(T)"; a missing translation stays null and
                    // falls back.
                    return Enclose(Shared("cmdSelectAll", culture));
                }
                if (StringsKeys.TryGetValue(name, out string stringsKey))
                {
                    return Shared(stringsKey, culture);
                }
                if (UltraWinGridKeys.TryGetValue(name, out string ultraKey))
                {
                    // the grid encloses NotEmpty in parentheses itself
                    return UltraWinGrid(ultraKey, culture, name == "NotEmpty");
                }
            }
            catch (System.Exception)
            {
                // an unreadable translation table costs language, not the grid
            }
            return null;
        }

        // the shared strings mark access keys with "&", which the grid does not use
        private static string Shared(string key, CultureInfo culture)
        {
            // For example "&Ok" becomes "Ok"; a missing key gives null through ?.
            return SharedStringsHelper.Text(key, culture, true)?.Replace("&", string.Empty);
        }

        // not every locale has its own translations, so walk up the parent cultures until one has the key
        private string UltraWinGrid(string key, CultureInfo culture, bool trimParentheses)
        {
            // For "de-CH" this asks "de-CH", then "de", and stops at the invariant culture, which
            // is never read here.
            for (CultureInfo language = culture; !Equals(language, CultureInfo.InvariantCulture); language = language.Parent)
            {
                // tryParents is false, so each culture level is checked on its own and the loop
                // controls the fallback.
                if (_ultraWinGrid.GetResourceSet(language, true, false)?.GetString(key) is string text)
                {
                    // Trim removes parentheses only at the ends, so "(x)" becomes "x".
                    return trimParentheses ? text.Trim('(', ')') : text;
                }
            }
            return null;
        }

        /// <summary>
        /// Null stays null, so the caller can fall back to the package.
        /// </summary>
        private static string Enclose(string text) => text != null ? "(" + text + ")" : null;
    }
}
