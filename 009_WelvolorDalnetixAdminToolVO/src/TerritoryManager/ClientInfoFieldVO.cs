/*
 * Describes a client-info field and copies it onto a config item column.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class ClientInfoFieldVO
    {
        public ClientInfoFieldVO()
        {
        }

        public string Key { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public string GroupName { get; set; }

        /// <summary>
        /// Fills the given item in place, marking its origin as ClientInfo, and returns that same
        /// instance. Type is left as it was.
        /// </summary>
        public ATConfigItemVO populate(ATConfigItemVO item)
        {
            item.Origin = ATConfigItemVO.ItemOrigin.ClientInfo;
            item.Key = this.Key;
            item.Name = this.Caption;
            item.Description = this.Description;
            item.GroupName = this.GroupName;
            return item;
        }
    }
}
