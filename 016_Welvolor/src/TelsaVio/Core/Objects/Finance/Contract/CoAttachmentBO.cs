/*
 * Business layer for contract attachments. Per-object behaviour comes from the generic BaseBO over
 * CoAttachmentVO and CoAttachmentDO. The two static helpers go straight to the shared
 * CoAttachmentDO instance: one lists a contract's attachments, the other deletes one attachment on
 * behalf of the changing user.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql.Finance.Contract;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Data;


namespace TelsaVio.Core.Objects.Finance.Contract
{
    public class CoAttachmentBO : BaseBO<CoAttachmentVO, CoAttachmentDO>
    {
        public CoAttachmentBO()
        {
        }

        public CoAttachmentBO(CoAttachmentVO pVO)
            : base(pVO)
        {
        }

        public static List<CoAttachmentVO> ListForContract(ContractVO contract)
        {
            return CoAttachmentDO.Instance.ListForContract(contract);
        }

        public static void DeleteAttachment(CoAttachmentVO attachment, UserVO pChangeUser)
        {
            CoAttachmentDO.Instance.DeleteAttachment(attachment, pChangeUser);
        }
    }
}
