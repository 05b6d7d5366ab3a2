/*
 * Ordered key-name item carrying both a text and a numeric value.
 */
using System;

namespace Dalnetix.Core.Dto
{
    public class KeyTypedValueDto : OrderedKeyNameDto
    {
        public enum ValueType
        {
            Text,
            Number
        }

        public string TextValue { get; set; }
        public decimal NumericValue { get; set; }

        /// <summary>
        /// An empty string counts as having no text value.
        /// </summary>
        public bool HasTextValue => !String.IsNullOrEmpty(TextValue);
    }
}
