using System;
using System.Globalization;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Trida reprezentujici data pro zastupne symboly sablon.
    /// Vyznam property "Value" a "Type" je mozne dohledat ve tride PlaceholderHelper
    /// </summary>
    [Serializable]
    public class PlaceholderValue
    {
        public virtual string Placeholder { get; set; }
        public virtual string Value { get; set; }
        /// <summary>
        /// Format of value using enumeration PlaceholderValueType as string
        /// </summary>
        public virtual string Type { get; set; }

        /// <summary>
        /// Return formatet value depends on Type property
        /// </summary>
        /// <returns></returns>
        public virtual string FormatedValue()
        {
            // A Type that matches neither case, including null, returns Value untouched.
            switch (Type)
            {
                case "Date":
                    // Parsed with the invariant culture, then shown as a short date in the current
                    // culture; a bad value throws FormatException, and null throws.
                    return DateTime.Parse(Value, CultureInfo.InvariantCulture).ToShortDateString();
                case "DecimalNumber":
                    // Parsed invariant, printed in the current culture, so "1.5" may show as
                    // "1,5".
                    return decimal.Parse(Value, CultureInfo.InvariantCulture).ToString();
                default:
                    return Value;
            }
        }
    }
}
