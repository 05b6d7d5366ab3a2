/*
 * Profile item shown as a config field.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class DFFieldVO :  DFItemVO
    {
        public DFFieldVO()
        {
        }

         /// <summary>
         /// Same DF_ plus upper-cased Id format as DFFieldGroupVO.FieldKey, recomputed from Id on
         /// each read.
         /// </summary>
         public string Key
         {
             get
             {
                 return "DF_" + this.Id.ToString().ToUpper();
             }
         }

        /// <summary>
        /// Marks the item as Profile origin, uses the parent group name as its group and returns
        /// the same item.
        /// </summary>
        public ATConfigItemVO populate(ATConfigItemVO item)
        {
            item.Origin = ATConfigItemVO.ItemOrigin.Profile;
            item.Key = this.Key;
            item.Name = this.Name;
            item.Description = this.Description;
            item.GroupName = this.ParentGroupName;
            return item;
        }

        /// <summary>
        /// Copies Id, Name, ParentGroupName and Type from the profile item.
        /// </summary>
        public static DFFieldVO Create(DFItemVO pProfileItem)
        {
            return new DFFieldVO() {
                Id = pProfileItem.Id,
                Name = pProfileItem.Name,
                ParentGroupName = pProfileItem.ParentGroupName,
                Type = pProfileItem.Type

            };
        }
    }
}
