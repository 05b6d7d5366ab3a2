/*
 * Cycle plan field that turns itself into a config item column.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    /// <summary>
    /// Represents one field of a Cycle plan.
    /// </summary>
    public class CyclePlanItemFieldVO : ItemFieldVO
    {
        public const string CyclePlanGroup = "Cycle Plan";

        public CyclePlanItemFieldVO()
        {
            this.GroupName = CyclePlanGroup;
        }

        /// <summary>
        /// Throws on a null item. Otherwise it sets origin and type to CyclePlan and always writes
        /// the Cycle Plan group, whatever GroupName holds, then returns the same item.
        /// </summary>
        public override ATConfigItemVO populate(ATConfigItemVO cfgItem)
        {
            if (cfgItem == null)
            {
                throw new ArgumentNullException(nameof(cfgItem));
            }
            cfgItem.Origin = ATConfigItemVO.ItemOrigin.CyclePlan;
            cfgItem.Type = ATConfigItemVO.ItemType.CyclePlan;
            cfgItem.Key = this.Key;
            cfgItem.Name = this.Caption;
            cfgItem.Description = this.Description;
            cfgItem.GroupName = CyclePlanGroup;

            return cfgItem;
        }
    }
}
