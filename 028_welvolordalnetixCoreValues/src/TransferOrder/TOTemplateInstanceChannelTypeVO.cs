/*
 * Typed lookup value whose Group is always TOTemplateInstanceChannelType; its key and other data
 * come from TypeVO.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOTemplateInstanceChannelTypeVO : TypeVO
    {
        public TOTemplateInstanceChannelTypeVO() { }

        /// <summary>
        /// Sets Id after base() so an instance can be made for a known id.
        /// </summary>
        public TOTemplateInstanceChannelTypeVO(Guid pId) : base() { base.Id = pId; }

        public override TypeGroup Group { get { return TypeGroup.TOTemplateInstanceChannelType; } }
    }
}
