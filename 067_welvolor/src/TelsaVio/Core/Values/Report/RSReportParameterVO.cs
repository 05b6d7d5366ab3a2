/*
 * Models one report parameter: its name, a data type that defaults to String, a prompt and
 * visibility and null/blank/multi-value flags. Allowed values and default values can each come
 * from literal entries or from a data-set reference. The two Has* properties report whether either
 * source is present. The *Resolved lists start null and nothing here fills them. Values has no
 * setter and collects the chosen values in place.
 */
using System;
using System.Collections.Generic;

namespace TelsaVio.Core.Values.Report
{
    public class RSReportParameterVO
    {
        public string Name { get; set; } = "";
        public ParameterDataType DataType { get; set; } = ParameterDataType.String;
        public string Prompt { get; set; } = "";
        public bool Hidden { get; set; }

        public bool IsNull { get; set; }
        public bool AllowBlank { get; set; }
        public bool MultiValue { get; set; }
        public bool Nullable { get; set; }
        public List<RSReportParameterValidValueVO> ValidValues { get; set; } = new List<RSReportParameterValidValueVO>();
        public RSReportDataSetReferenceVO ValidValuesDataSetReference { get; set; }
        /// <summary>
        /// True if either source is present. For example, an empty ValidValues list with a data-set
        /// reference gives true, while a null reference with zero entries gives false. If
        /// ValidValues has been set to null, reading this throws.
        /// </summary>
        public bool HasValidValues => ValidValuesDataSetReference != null || ValidValues.Count > 0;
        public List<RSReportParameterValidValueVO> ValidValuesResolved { get; set; }
        public List<object> Values { get; } = new List<object>();
        public List<RSReportParameterValidValueVO> DefaultValues { get; set; } = new List<RSReportParameterValidValueVO>();
        public RSReportDataSetReferenceVO DefaultValuesDataSetReference { get; set; }
        /// <summary>
        /// Follows the same rule as HasValidValues, applied to the default-value list and its
        /// data-set reference.
        /// </summary>
        public bool HasDefaultValues => DefaultValuesDataSetReference != null || DefaultValues.Count > 0;
        public List<RSReportParameterValidValueVO> DefaultValuesResolved { get; set; }
        public enum ParameterDataType { Boolean, DateTime, Float, Integer, String }
    }
}
