/*
 * Represents a file attached to a contract by name and binary data id, and can turn itself into an
 * AttachmentRow.
 */
using System;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values.Finance.Contract
{
    [Serializable]
    public class CoAttachmentVO : BaseVO
    {
        public override string SyncName
        {
            get {
                return "ContractAttachment";
            }
        }

        public CoAttachmentVO()
        {
        }

        public CoAttachmentVO(Guid pId) : base(pId)
        {
        }

        public ContractVO Contract { get; set; }

        public Guid BinaryDataId { get; set; }

        public String Name { get; set; }

        /// <summary>
        /// Name goes into FilePath and the base Id into AttachmentId, while ChangedDate and IsNew
        /// are copied as they are; the Contract reference is not carried over.
        /// </summary>
        public AttachmentRow ToAttachmentRow()
        {
            return new AttachmentRow
            {
                BinaryDataId = this.BinaryDataId,
                AttachmentId = this.Id,
                FilePath = this.Name,
                ChangeDate = this.ChangedDate,
                IsNew = this.IsNew
            };
        }
    }
}
