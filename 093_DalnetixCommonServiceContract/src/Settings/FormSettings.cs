using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Settings
{
    /// <summary>
    /// HistoryDepth is the number of past values kept for form elements.
    /// </summary>
    public class FormSettings
    {
        public int HistoryDepth { get; set; }
        public IList<ElementSetting> Elements { get; set; }
    }

    /// <summary>
    /// Masked element settings
    /// </summary>
    public class ElementSetting
    {
        /// <summary>
        /// Specific element type key
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// User value
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Value representing element type
        /// </summary>
        public ElementValueType Type { get; set; }
    }
}
