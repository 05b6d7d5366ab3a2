/*
 * Joins user profile items to their groups and orders both the groups and each group's items by
 * SortOrder.
 */
using Welvolor.Dalnetix.AdminTool.VO.UserProfiles;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL.UserProfiles
{
    public class UserProfilesHelper
    {
        /// <summary>
        /// Adds items to the ChildItems of the passed group objects and returns a new list of those
        /// same groups; items whose GroupId matches no group are left out.
        /// </summary>
        public static List<UPGroupVO> hierarchizeDFGroupList(List<UPGroupVO> pGroups,
            List<UPItemVO> pItems)
        {
            List<UPGroupVO> hoLst = new List<UPGroupVO>();           
           
            foreach (UPGroupVO gvo in pGroups)
            {
                hoLst.Add(gvo);
                foreach (UPItemVO item in pItems)
                {
                    {
                        if (item.GroupId == gvo.Id)
                        {
                            // The Id check keeps a repeated call from adding the same item twice.
                            bool childExists = gvo.ChildItems.Exists(vo => vo.Id == item.Id);
                            if (!childExists) gvo.ChildItems.Add(item);
                        }
                    }
                }
            }
               
            // Example: groups A (SortOrder 2) and B (1) with items x (A, 5) and y (A, 3) give [B,
            // A{y, x}].
            hoLst.Sort(delegate(UPGroupVO A, UPGroupVO B) { return A.SortOrder.CompareTo(B.SortOrder); });
            //Now sort the items..
            foreach (UPGroupVO a in hoLst)
            {
                a.ChildItems.Sort(delegate(UPItemVO A, UPItemVO B) { return A.SortOrder.CompareTo(B.SortOrder); });
            }
            return hoLst;
        }
    }
}
