/*
 * Attachment record of an expense diary entry that points to its entry and to stored binary data
 * by id. It has its own sync name and can be converted to an AttachmentRow.
 */
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class EDAttachmentVO : BaseVO
    {
        public override string SyncName
        {
            get { return "EDAttachment"; }
        }

        public EDAttachmentVO()
        { }

        public EDAttachmentVO(Guid id)
        {
            Id = id;
        }

        public Guid EntryId { get; set; }

        public Guid BinaryDataId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Maps Id to AttachmentId, Name to FilePath and ChangedDate to ChangeDate, and passes
        /// IsNew through; EntryId is not carried over.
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
