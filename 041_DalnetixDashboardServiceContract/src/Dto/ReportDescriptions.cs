/*
 * Reads description text from an XML document, choosing an entry by matching the culture's
 * two-letter language code against each desc lang attribute.
 */
namespace Dalnetix.Dashboard.Service.Contract.Dto
{
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    public static class ReportDescriptions
    {
        /// <summary>
        /// Picks the desc child whose lang is culture.TwoLetterISOLanguageName, else the first child.
        /// </summary>
        public static string Localize(XDocument doc, CultureInfo culture = null)
        {
            // The null-conditional steps make a missing document, root or descriptions element
            // return null.
            var desc = doc?.Root?.Element("descriptions")?.Elements("desc");
            if (desc == null)
                return null;

            var lang = (culture ?? CultureInfo.CurrentUICulture).TwoLetterISOLanguageName;
            // For example, en-GB gives en. With no match the first desc is used, and a
            // descriptions element with no desc children returns null.
            var picked = desc.FirstOrDefault(e => (string)e.Attribute("lang") == lang)
                         ?? desc.FirstOrDefault();
            return picked?.Value;
        }
    }
}
