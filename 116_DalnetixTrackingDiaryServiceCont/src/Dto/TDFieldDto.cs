/*
 * Describes one tracking diary field: its caption, value type, visibility, editability, kind,
 * group, allowed values, attributes and defaults. It extends the tracked value with this metadata,
 * and its helpers read the attribute and expense-key lists.
 */
namespace Dalnetix.TrackingDiary.Service.Contract.Dto
{
    using System.Collections.Generic;
    using System.Linq;

    public enum ItemType
    {
        TF,
        CALC,
        TRACK
    }

    public enum ItemGroup
    {
        entry,
        stat
    }

    public class TDFieldDto : TrackingValueDto
    {
        public string Caption { get; set; }

        public string ValueType { get; set; }

        public IList<string> ExpenseTypeKeys { get; set; }

        public bool IsUsedAsExpAmount
        {
            get
            {
                // True only when Attributes holds exactly "ExpenseAmount" and ExpenseTypeKeys has
                // at least one entry. A null list on either side yields false. Unlike
                // HasAttribute, stored entries are not trimmed here.
                return Attributes?.Contains("ExpenseAmount") == true && ExpenseTypeKeys?.Any() == true;
            }
        }

        public bool Hidden { get; set; }

        public bool AllowEdit { get; set; }

        public ItemType Type { get; set; }

        public ItemGroup Group { get; set; }

        public List<string> ValueList { get; set; }

        public IList<string> Attributes { get; set; }

        public string DefaultByProfileKey { get; set; }

        public string DefaultValue { get; set; }

        /// <summary>
        /// Trims each stored attribute but not the argument, so " X" matches "X" but not the
        /// reverse. Null Attributes yields false.
        /// </summary>
        public bool HasAttribute(string attribute) => Attributes?.Any(x => x.Trim() == attribute) == true;

        /// <summary>
        /// The copy is shallow, so the clone shares its lists with the original.
        /// </summary>
        public TDFieldDto Clone() => (TDFieldDto )MemberwiseClone();

    }
}
