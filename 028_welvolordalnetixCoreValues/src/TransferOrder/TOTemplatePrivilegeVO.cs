/*
 * Links a transfer order template to a group, both by Guid; the Guid constructor sets Id after
 * base().
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOTemplatePrivilegeVO : BaseVO
    {
        public TOTemplatePrivilegeVO() { }

        public TOTemplatePrivilegeVO(System.Guid pId) : base() { base.Id = pId; }

        public System.Guid TemplateId { get; set; }
        public System.Guid GroupId { get; set; }
    }
}
