/*
 * Distributor code field that turns itself into a config item column.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    /// <summary>
    /// Represents one distributor code field value.
    /// </summary>
    public class DistributorItemFieldVO : ItemFieldVO
    {
        public const string DistributorCodeGroup = "Distributor Code";

        public DistributorItemFieldVO()
        {
            this.GroupName = DistributorCodeGroup;
        }

        /// <summary>
        /// Throws on null. Otherwise it sets origin DistributorCode and type Distributor, always
        /// uses the Distributor Code group and returns the same item instance, so calls can be
        /// chained.
        /// </summary>
        public override ATConfigItemVO populate(ATConfigItemVO cfgItem)
        {
            if (cfgItem == null)
            {
                throw new ArgumentNullException(nameof(cfgItem));
            }
            cfgItem.Origin = ATConfigItemVO.ItemOrigin.DistributorCode;
            cfgItem.Type = ATConfigItemVO.ItemType.Distributor;
            cfgItem.Key = this.Key;
            cfgItem.Name = this.Caption;
            cfgItem.Description = this.Description;
            cfgItem.GroupName = DistributorCodeGroup;

            return cfgItem;
        }
    }
}
