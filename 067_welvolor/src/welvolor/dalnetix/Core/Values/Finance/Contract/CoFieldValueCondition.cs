/*
 * Pairs a relation string with a contract field value for building a condition.
 */
using System;
using System.Globalization;

namespace welvolor.dalnetix.Core.Values.Finance.Contract
{
    public class CoFieldValueCondition
    {
        public CoFieldValueCondition() { }

        public CoFieldValueCondition(String rel, CoFieldValueVO cf)
        {
            this.Relation = rel;
            this.CFValue = cf;
        }

        /// <summary>
        /// Builds a CoFieldValueVO directly, so date text given here is stored as is and not
        /// reformatted.
        /// </summary>
        public CoFieldValueCondition(String rel, String val, CoFieldVO cf)
        {
            this.Relation = rel;
            this.CFValue = new CoFieldValueVO { COField = cf, Value = val };
        }

        public String Relation { get; set; }

        public String Value
        {
            get
            {
                if (CFValue == null)
                    return String.Empty;

                return CFValue.Value;
            }
            set
            {
                // Ignored when CFValue is null; for date fields the text is parsed with the
                // current culture and stored as invariant yyyy-MM-dd HH:mm, dropping seconds, and
                // text that cannot be parsed throws.
                if (CFValue != null)
                    CFValue.Value = CFValue.COField != null && CFValue.COField.Type == "date" ? DateTime.Parse(value).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) : value;
            }
        }

        public String CFName
        {
            get
            {
                // Returns an empty string when either the value or its field is missing.
                if (CFValue == null || CFValue.COField == null)
                    return String.Empty;

                return CFValue.COField.DisplayName;
            }
        }

        public CoFieldValueVO CFValue { get; set; }
    }
}
