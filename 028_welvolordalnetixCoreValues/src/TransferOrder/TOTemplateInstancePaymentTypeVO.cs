/*
 * Typed lookup value whose Group is always TOTemplateInstancePaymentType; the Guid constructor
 * assigns Id after base().
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOTemplateInstancePaymentTypeVO : TypeVO
    {
        public TOTemplateInstancePaymentTypeVO() { }

        public TOTemplateInstancePaymentTypeVO(Guid pId) : base() { base.Id = pId; }

        public override TypeGroup Group { get { return TypeGroup.TOTemplateInstancePaymentType; } }
    }
}
