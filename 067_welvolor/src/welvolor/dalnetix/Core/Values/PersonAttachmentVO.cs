/*
 * Represents a file attached to a person that points at stored binary data by id, and reports the
 * fixed SyncName "PersonAttachment". ToAttachmentRow turns it into an AttachmentRow.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    [Serializable]
    public class PersonAttachmentVO : BaseVO
    {
        public override string SyncName
        {
            get
            {
                return "PersonAttachment";
            }
        }

        public PersonAttachmentVO()
        {

        }

        public PersonAttachmentVO(Guid pId)
            : base(pId)
        {
        }

        public PersonVO Person { get; set; }
        public Guid BinaryDataId { get; set; }
        public string Name { get; set; }
        public Guid? StdQnrResultId { get; set; }
        public Guid? UserId { get; set; }

        /// <summary>
        /// Copies Id into AttachmentId and Name into FilePath, and carries over ChangedDate and
        /// IsNew. A null StdQnrResultId or UserId becomes Guid.Empty, so the row cannot tell an
        /// unset id from an empty one.
        /// </summary>
        public AttachmentRow ToAttachmentRow()
        {
            return new AttachmentRow()
            {
                BinaryDataId = BinaryDataId,
                AttachmentId = Id,
                FilePath = Name,
                StdQnrResultId = StdQnrResultId ?? Guid.Empty,
                ChangeDate = this.ChangedDate,
                UserId = UserId ?? Guid.Empty,
                IsNew = this.IsNew
            };
        }
    }
}
