/*
 * Plain holder for one condition: a display name, an item key, a condition string and up to two
 * condition values.
 */
namespace welvolor.dalnetix.Core.Values
{
    public class ConditionItem
    {
        public string ItemDisplayName { get; set; }
        public string ItemKey { get; set; }
        public string Condition { get; set; }
        public string ConditionValue1 { get; set; }
        public string ConditionValue2 { get; set; }

        public ConditionItem() { }

        /// <summary>
        /// pCondVal2 defaults to an empty string, not null, when only one value is given.
        /// </summary>
        public ConditionItem(string pItemDisplayName, string pItemKey, string pCondition, string pCondVal1, string pCondVal2 = "")
        {
            this.ItemDisplayName = pItemDisplayName;
            this.ItemKey = pItemKey;
            this.Condition = pCondition;
            this.ConditionValue1 = pCondVal1;
            this.ConditionValue2 = pCondVal2;
        }

        public ConditionItem Clone()
        {
            // Passes all five strings to the constructor; since strings are immutable, the copy
            // shares nothing that can change.
            return new ConditionItem(this.ItemDisplayName, this.ItemKey, this.Condition, this.ConditionValue1, this.ConditionValue2);
        }
    }
}
