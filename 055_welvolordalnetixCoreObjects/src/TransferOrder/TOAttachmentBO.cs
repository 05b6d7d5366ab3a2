/*
 * Business object for transfer-order attachments; both constructors hand off to BaseBO, the second
 * passing an existing value object through.
 */
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Data.Sql.TransferOrders;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects.TransferOrder
{
    public class TOAttachmentBO : BaseBO<TOAttachmentVO, TOAttachmentDO>
    {
        public TOAttachmentBO()
        {
        }

        public TOAttachmentBO(TOAttachmentVO pVO)
            : base(pVO)
        {
        }
    }
}
