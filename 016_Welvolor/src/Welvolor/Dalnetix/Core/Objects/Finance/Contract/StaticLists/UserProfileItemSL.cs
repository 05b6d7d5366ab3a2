/*
 * Singleton cache of user profile items. Reload loads the items, then replaces each item's UPGroup
 * with the cached group of the same Id. This loads UserProfileGroupSL first and throws
 * KeyNotFoundException when a group Id is missing from it.
 */
using welvolor.dalnetix.Core.Values;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists
{
    public class UserProfileItemSL
    {
        public static readonly UserProfileItemSL Instance = new UserProfileItemSL();

        private UserProfileItemSL()
        {
            Reload();
        }

        public void Reload()
        {
            var bo = new UserProfileItemBO();
            List = bo.List();
            foreach (var item in List)
            {
                item.UPGroup = UserProfileGroupSL.Instance.Dictionary[item.UPGroup.Id];
            }
        }
        public List<UserProfileItemVO> List { get; set; }
    }
}
