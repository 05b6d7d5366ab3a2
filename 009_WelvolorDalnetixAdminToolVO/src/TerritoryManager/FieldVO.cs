/*
 * Describes one search-configuration field for territory management: Create copies it from a
 * SearchConfigFieldVO, taking the group's key and caption, and Populate writes the field onto a
 * config item marked with Field origin.
 */
using welvolor.dalnetix.Core.Values.SearchConfig;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class FieldVO
    {
        public FieldVO()
        {
        }

        public string Key { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// Combines group name and key, so GroupName "Sales" and Key "Total" give "Sales.Total"; a
        /// null GroupName gives ".Total".
        /// </summary>
        public string GFKey => $"{GroupName}.{Key}";
        public string Description { get; set; }
        public string GroupName { get; set; }
        public string GroupKey { get; set; }
        public bool? ShowInWinClient { get; set; }

        /// <summary>
        /// With no item passed, a new ATConfigItemVO is created; otherwise the given item is
        /// changed in place and returned, overwriting its origin, key, name, description and group
        /// values.
        /// </summary>
        public ATConfigItemVO Populate(ATConfigItemVO item = null)
        {
            if (item == null)
            {
                item = new ATConfigItemVO();
            }
            item.Origin = ATConfigItemVO.ItemOrigin.Field;
            item.Key = Key;
            item.Name = Caption;
            item.Description = Description;
            item.GroupName = GroupName;
            item.GroupKey = GroupKey;
            return item;
        }

        /// <summary>
        /// GroupName takes the group's Caption and GroupKey its Key, so fieldVo.Group must be set.
        /// </summary>
        public static FieldVO Create(SearchConfigFieldVO fieldVo)
        {
            return new FieldVO
                   {
                       Key = fieldVo.Key,
                       Caption = fieldVo.Caption,
                       Description = fieldVo.Description,
                       GroupKey = fieldVo.Group.Key,
                       GroupName = fieldVo.Group.Caption
                   };
        }
    }
}
