/*
 * Ties an attachment name to a transfer order instance and a binary data record, both referenced
 * only by Guid, and reports "TOAttachment" as its sync name.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOAttachmentVO : BaseVO
    {
        #region [Abstract implementations]

        public override string SyncName { get { return "TOAttachment"; } }

        #endregion [Abstract implementations]

        #region Constructor

        public TOAttachmentVO() { }

        /// <summary>
        /// Assigns Id after the implicit parameterless base constructor has run.
        /// </summary>
        public TOAttachmentVO(System.Guid id) { Id = id; }

        #endregion Constructor

        #region Proprieties

        public System.Guid ToInstanceId { get; set; }
        public System.Guid BinaryDataId { get; set; }
        public string Name { get; set; }

        #endregion Proprieties
    }
}
